/*
 * A clickable screen button drawn with an XNA SpriteBatch, whose box is sized from its measured
 * text and which can be saved to and loaded from XML. Each constructor calls Set or Reset; the
 * full Set resets to defaults, stores its inputs, then calls CalcBorderBox to derive the inherited
 * screen rectangle and the text position from the font and location. Mouse handling uses
 * LocInButton for hit tests and NewMouseLoc or ClearExisting to toggle the highlight flag, which
 * Draw reads along with the disabled flag. Textures and font are excluded from XML, so a loaded
 * button needs them assigned again before drawing.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NLog;

namespace MidaRo.BribeVan
{
	[System.Serializable]
	public class MyButton : SurfaceItem
	{
		/// <summary>
		/// Type name used as the prefix in log messages and returned by GetDerivedType.
		/// </summary>
		public static string CLASS_NAME = typeof(MyButton).Name;

		#region Members

		/// <summary>
		/// These three hold textures, not colors; Draw uses the button's screen rectangle as both
		/// destination and source rectangle, so pixels come from the same coordinates within each
		/// texture.
		/// </summary>
		private Texture2D mBorderColor;
		private Texture2D mInnerColor;
		private Texture2D mDisabledColor;
		private Vector2 mLoc;
		/// <summary>
		/// Set by CalcBorderBox to 10 pixels right of and 5 below the box corner; left unchanged
		/// when no font is set.
		/// </summary>
		private Vector2 mTextLoc;
		private SpriteFont mFont;
		private Color mTextColor;
		private Color mHighlightColor;
		private bool mIsHighlighted;
		private bool mIsDisabled;
		private string mText;

		#endregion Members

		#region Access methods

		/// <summary>
		/// Texture and font properties are skipped by the XML serializer, so after ReadFile these
		/// members are null.
		/// </summary>
		[XmlIgnore]
		public Texture2D BorderColor {
			get {
				return mBorderColor;
			}
			set {
				mBorderColor = value;
			}
		}

		[XmlIgnore]
		public Texture2D InnerColor {
			get {
				return mInnerColor;
			}
			set {
				mInnerColor = value;
			}
		}

		[XmlIgnore]
		public Texture2D DisabledColor {
			get {
				return mDisabledColor;
			}
			set {
				mDisabledColor = value;
			}
		}

		public Vector2 TextLoc {
			get {
				return mTextLoc;
			}
			set {
				mTextLoc = value;
			}
		}

		public Vector2 Loc {
			get {
				return mLoc;
			}
			set {
				mLoc = value;
			}
		}

		[XmlIgnore]
		public SpriteFont FontValue {
			get {
				return mFont;
			}
			set {
				mFont = value;
			}
		}

		public Color TextColor {
			get {
				return mTextColor;
			}
			set {
				mTextColor = value;
			}
		}

		public Color HighlightColor {
			get {
				return mHighlightColor;
			}
			set {
				mHighlightColor = value;
			}
		}

		public bool IsHighlighted {
			get {
				return mIsHighlighted;
			}
			set {
				mIsHighlighted = value;
			}
		}

		public bool IsDisabled {
			get {
				return mIsDisabled;
			}
			set {
				mIsDisabled = value;
			}
		}

		public string Text {
			get {
				return mText;
			}
			set {
				mText = value;
			}
		}

		#endregion Access methods

		#region Constructors

		/// <summary>
		/// XmlSerializer needs this parameterless constructor to build instances in FromXML; Reset
		/// supplies the defaults.
		/// </summary>
		public MyButton ()
		{
			Reset ();
		}

		public MyButton (Vector2 aLoc, Texture2D aBorderColor, Texture2D aInnerColor, Texture2D aDisabledColor,
							SpriteFont aFont, Color aTextColor, Color aHighlightColor, string aText)
		{
			// Same as the named overload below, with "deftName" as the name.
			Set ("deftName", aLoc, aBorderColor, aInnerColor, aDisabledColor, aFont, aTextColor, aHighlightColor, aText);
		}

		public MyButton (string aName, Vector2 aLoc, Texture2D aBorderColor, Texture2D aInnerColor, Texture2D aDisabledColor,
							SpriteFont aFont, Color aTextColor, Color aHighlightColor, string aText)
		{
			Set (aName, aLoc, aBorderColor, aInnerColor, aDisabledColor, aFont, aTextColor, aHighlightColor, aText);
		}

		/// <summary>
		/// Copies references, so both buttons share the same textures and font.
		/// </summary>
		public MyButton (MyButton aButton)
		{
			Set (aButton);
		}

		#endregion Constructors

		#region Helper functions

		private void CalcBorderBox ()
		{
			// Without a font the text cannot be measured, so a fixed 300x50 box is used at the
			// current location.
			if (mFont == null) {
				logger.Warn (CLASS_NAME + ".CalcBorderBox: Font is null, using tiny box");
				mScreenArea = new Rectangle ((int)mLoc.X, (int)mLoc.Y, 300, 50);
				return;
			}
			// Example: text measuring 80x20 at Loc (10,10) gives a box of (10,10,100,30), with the
			// text drawn at (20,15).
			Vector2 extent = mFont.MeasureString (mText);

			mScreenArea = new Rectangle ((int)mLoc.X, (int)mLoc.Y, (int)extent.X + 20, (int)extent.Y + 10);
			mTextLoc = new Vector2 (mScreenArea.X + 10, mScreenArea.Y + 5);
		}

		#endregion Helper functions

		public void Reset ()
		{
			// Sets the inherited name and screen area to an empty name and a 300x50 box at
			// (10,10), matching mLoc below.
			Set ("", new Rectangle (10, 10, 300, 50));
			mBorderColor = null;
			mInnerColor = null;
			mDisabledColor = null;
			mFont = null;
			mTextColor = Color.Black;
			mHighlightColor = Color.Yellow;
			mText = "";
			mIsHighlighted = false;
			mIsDisabled = false;
			mLoc = new Vector2 (10, 10);
		}

		public void Set (MyButton from)
		{
			// Takes the source's stored box as is, without recalculating it from font and text.
			Set (from.mName, from.mScreenArea);
			mLoc = from.mLoc;
			mBorderColor = from.mBorderColor;
			mInnerColor = from.mInnerColor;
			mDisabledColor = from.mDisabledColor;
			mFont = from.mFont;
			mTextColor = from.mTextColor;
			mHighlightColor = from.mHighlightColor;
			mText = from.mText;
			mIsHighlighted = from.mIsHighlighted;
			mIsDisabled = from.mIsDisabled;
		}

		public void Set (string aName, Vector2 aLoc, Texture2D aBorderColor, Texture2D aInnerColor, Texture2D aDisabledColor,
							SpriteFont aFont, Color aTextColor, Color aHighlightColor, string aText)
		{
			// Reset first so the highlight and disabled flags, which are not parameters here,
			// return to false.
			Reset ();
			Set (aName, new Rectangle ());      // Invalid
			mLoc = aLoc;
			mBorderColor = aBorderColor;
			mInnerColor = aInnerColor;
			mDisabledColor = aDisabledColor;
			mFont = aFont;
			mTextColor = aTextColor;
			mHighlightColor = aHighlightColor;
			mText = aText;
			// Must run last because it reads mFont, mText and mLoc assigned just above, replacing
			// the empty rectangle.
			CalcBorderBox ();
		}

		public override string ToString ()
		{
			// Textures are shown only as "(set)" or "(null)"; the font is printed with its own
			// ToString.
			string borderDesc = "(null)";
			if (mBorderColor != null) {
				borderDesc = "(set)";
			}
			string innerDesc = "(null)";
			if (mInnerColor != null) {
				innerDesc = "(set)";
			}
			string desc = "MyButton: Loc=" + mLoc + ", mBorderColor=" + borderDesc + ", mInnerColor=" + innerDesc
							+ ", mFont=" + mFont + ", mTextColor=" + mTextColor + "\r\n";
			desc += "mName='" + mName + "', ScreenArea=[" + mScreenArea + "], mText='" + mText +
							"', DerivedType='" + GetDerivedType () + "'\r\n";
			desc += "End of MyButton";
			return (desc);
		}

		public void Logit (string indent, string hdr, LogLevel lvl)
		{
			// Multi-line detailed dump; LogitL below writes a single shorter line.
			string borderDesc = "(null)";
			if (mBorderColor != null) {
				borderDesc = "(set)";
			}
			string innerDesc = "(null)";
			if (mInnerColor != null) {
				innerDesc = "(set)";
			}
			string fontDesc = "(null)";
			if (mFont != null) {
				fontDesc = "(set)";
			}
			logger.Log (lvl, indent + hdr + " MyButton: Loc=" + mLoc + ", BorderColor=" + borderDesc + ", InnerColor=" + innerDesc + ", Font=" + fontDesc);
			logger.Log (lvl, indent + "  TextColor=" + mTextColor + ", HighColor=" + mHighlightColor + ", IsHigh=" + mIsHighlighted +
							", IsDisabled=" + mIsDisabled);
			logger.Log (lvl, indent + "  [ScreenArea=" + mScreenArea + "], Name='" + mName + "', DerivedType='" + GetDerivedType () + "', Text='" + mText + "'");
			logger.Log (lvl, indent + "End of MyButton");
		}

		public void LogitL (string indent, string hdr, LogLevel lvl)
		{
			string borderDesc = "(null)";
			if (mBorderColor != null) {
				borderDesc = "(set)";
			}
			logger.Log (lvl, indent + hdr + " MyButton: Loc=" + mLoc + ", BorderColor=" + borderDesc +
							", TextColor=" + mTextColor + ", Text='" + mText + "', ScreenArea=[" + mScreenArea + "]");
		}

		public string ToXML ()
		{
			// Any failure is logged and then rethrown wrapped, so callers see an exception rather
			// than a null result.
			try {
				System.IO.MemoryStream memstm = new System.IO.MemoryStream ();
				XmlSerializer serializer = new XmlSerializer (typeof(MyButton));
				XmlTextWriter writer = new XmlTextWriter (memstm, System.Text.Encoding.UTF8);
				// Output is indented by two spaces per level.
				writer.Formatting = Formatting.Indented;
				writer.Indentation = 2;
				serializer.Serialize (writer, this);
				// The writer's base stream is the same memory stream created above, so its bytes
				// hold the serialized document.
				memstm = (System.IO.MemoryStream)writer.BaseStream;
				string xml = UTF8ByteArrayToString (memstm.ToArray ());
				return (xml);
			} catch (System.Exception ex) {
				logger.Error ("MyButton.ToXML: Exception '" + ex + "'");
				throw new System.Exception ("MyButton_ToXML", ex);
			}
		}

		private static String UTF8ByteArrayToString (byte[] characters)
		{
			System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding ();
			String constructedString = encoding.GetString (characters);
			return (constructedString);
		}

		/// <summary>
		/// Does not use this instance; it returns a new button, or null for a null or empty string.
		/// </summary>
		public MyButton FromXML (string xml)
		{
			MyButton me = null;

			if (xml != null && xml.Length > 0) {
				try {
					XmlSerializer serializer = new XmlSerializer (typeof(MyButton));
					me = (MyButton)serializer.Deserialize (new System.IO.StringReader (xml));
				} catch (System.Exception ex) {
					logger.Error ("MyButton.FromXML: Got exception '" + ex + "'");
					throw new System.Exception ("MyButton_FromXML", ex);
				}
			}
			return (me);
		}

		public bool WriteFile (string fileName)
		{
			// Errors from ToXML or from opening or writing the file are caught here and reported
			// as false.
			try {
				string xmlText = ToXML ();

				using System.IO.StreamWriter SW = new System.IO.StreamWriter (fileName);
				SW.Write (xmlText);
				SW.Close ();
			} catch (System.Exception ex) {
				logger.Error (CLASS_NAME + ".WriteFile: Got exception '" + ex + "'");
				return (false);
			}
			return (true);
		}

		public bool ReadFile (string fileName)
		{
			try {
				System.IO.StreamReader SR = new System.IO.StreamReader (fileName);
				string xml = SR.ReadToEnd ();
				SR.Close ();
				// An empty file makes FromXML return null, and Set then throws on the null source;
				// the catch below turns that into false.
				Set (FromXML (xml));
			} catch (System.Exception ex) {
				logger.Error (CLASS_NAME + ".ReadFile: Got exception '" + ex + "'");
				return (false);
			}
			return (true);
		}

		/// <summary>
		/// X and Y are in screen coordinates
		/// Return true if aX, aY in button range
		/// </summary>
		/// <param name="aX">screen X coordinate</param>
		/// <param name="aY">screen Y cordinate</param>
		/// <returns></returns>
		public bool LocInButton (int aX, int aY)
		{
			if (mIsDisabled)            // Can't return "In" if disabled
				return (false);
			// Uses the inherited area test against the screen rectangle computed by CalcBorderBox.
			return CoordinatesWithinArea (aX, aY);
		}

		/// <summary>
		/// Clear the IsHighlighted flag
		/// </summary>
		public void ClearExisting (int aCurrentX, int aCurrentY)
		{
			// The coordinates are ignored; the next Draw uses TextColor again.
			mIsHighlighted = false;
		}

		/// <summary>
		/// Mouse moved to this button location, set the Highlite flag
		/// </summary>
		public void NewMouseLoc (int aCurrentX)
		{
			// The parameter is ignored; the next Draw uses HighlightColor for the text.
			mIsHighlighted = true;
		}

		/// <summary>
		/// Draw the button in the proper state
		/// </summary>
		/// <param name="gameTime"></param>
		/// <param name="aSpriteBatch"></param>
		public void Draw (GameTime gameTime, SpriteBatch aSpriteBatch)
		{
			aSpriteBatch.Draw (mBorderColor, mScreenArea, mScreenArea, Color.White);

			// Inner area smaller
			Rectangle innerArea = new Rectangle (mScreenArea.X + 2, mScreenArea.Y + 2, mScreenArea.Width - 4, mScreenArea.Height - 4);
			// The inner rectangle is inset 2 pixels on every side, leaving a 2-pixel border; a
			// 100x30 box at (10,10) gives a 96x26 inner area at (12,12).
			if (mIsDisabled) {
				aSpriteBatch.Draw (mDisabledColor, innerArea, innerArea, Color.White);
			} else {
				aSpriteBatch.Draw (mInnerColor, innerArea, innerArea, Color.White);
			}
			Color colorValue;
			// Highlight changes only the text color, not the textures.
			if (mIsHighlighted) {
				colorValue = mHighlightColor;
			} else {
				colorValue = mTextColor;
			}
			aSpriteBatch.DrawString (mFont, mText, mTextLoc, colorValue);
		}

		/// <summary>
		/// Move the button to new screen coordinates
		/// </summary>
		/// <param name="aX">screen X coordinate</param>
		/// <param name="aY">screen Y coordinate</param>
		public void MoveTo (int aX, int aY)
		{
			mLoc = new Vector2 (aX, aY);
			// The box keeps the size measured from the text and only moves; the text position
			// follows it.
			CalcBorderBox ();

		}

		/// <summary>
		/// Set new text for this button
		/// </summary>
		/// <param name="aText"></param>
		public void SetText (string aText)
		{
			// The box is not recalculated here, so it stays sized for the old text until MoveTo or
			// Set runs.
			Text = aText;
		}

		public void SetDisabled (bool aIsDisabled)
		{
			// Disabling makes LocInButton return false and makes Draw use the disabled texture;
			// the highlight flag is unchanged.
			mIsDisabled = aIsDisabled;
		}

		public override string GetDerivedType ()
		{
			// Reported as the DerivedType in ToString and the log output.
			return (CLASS_NAME);
		}
	}
}
