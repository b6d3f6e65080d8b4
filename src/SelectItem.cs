/*
 * Holds one selectable row of a list: a description string, an optional checkbox button, a
 * placement rectangle and the point where the text is drawn. The Set overloads and constructors
 * fill the fields. AlignTo or PropagateItem then computes the rectangle and the text position from
 * the font's measured text size. Draw and MouseInRect use those results each frame. Logit and
 * ToString support logging, and ToXML and FromXML round-trip the public properties through
 * XmlSerializer. The font is excluded from that round trip.
 */
using System;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.Xml.Serialization;

namespace MidaRo.BribeVan {
    [Serializable]
    public class SelectItem {
        public static string CLASS_NAME = typeof(SelectItem).ToString();
        private static NLog.Logger logger
            = NLog.LogManager.GetCurrentClassLogger();


        // Members:

        private string mDesc;               // Description
        /// <summary>
        /// The full and copy Set paths build a new MyImageButton from the given one. The
        /// two-argument Set stores the caller's reference as is.
        /// </summary>
        private MyImageButton mCheckBox;    // Checkbox (Controls on/off selection)
        /// <summary>
        /// Rewritten wholesale by AlignTo and PropagateItem, and only its width by SetWidth.
        /// </summary>
        private Rectangle mRect;            // Placement within item box on underlying device
        /// <summary>
        /// Upper-left corner of the description text. Only AlignTo and PropagateItem compute it,
        /// and Draw reads it.
        /// </summary>
        private Vector2 mULText;            // For Description Text
        private SpriteFont mFont;           // Font for item (Text)
        private Color mTextColor;           // Color for mDesc text


        public string Desc {
            get { return mDesc; }
            set { mDesc = value; }
        }
        public MyImageButton CheckBox {
            get { return mCheckBox; }
            set { mCheckBox = value; }
        }
        public Rectangle Rect {
            get { return mRect; }
            set { mRect = value; }
        }
        /// <summary>
        /// XmlSerializer skips the font, so an item returned by FromXML has a null font until
        /// FontValue or PropagateItem sets one.
        /// </summary>
        [XmlIgnore]
        public SpriteFont FontValue {
            get { return mFont; }
            set { mFont = value; }
        }
        public Color TextColor {
            get { return mTextColor; }
            set { mTextColor = value; }
        }
        public Vector2 ULText {
            get { return mULText; }
            set { mULText = value; }
        }


        //
        //   Public Constructors:
        // 
        
        public SelectItem() {
            Reset();
        }
        // Full Constructor:
        public SelectItem( string aDesc, MyImageButton aCheckBox,
                           Rectangle aRect,
                           SpriteFont aFont, Color aTextColor ) {
            Set(aDesc, aCheckBox, aRect, aFont, aTextColor);
        }
        // Constructor WITH Description and CheckBox
        public SelectItem( string aDesc, MyImageButton aCheckBox ) {
            Set( aDesc, aCheckBox );
        }
        // Copy Constructor:
        public SelectItem( SelectItem aItem ) {
            Set( aItem );
        }



        //
        //   Public Methods:
        //

        // Reset
        public void Reset() {

            // Every Set path also maps a null description to the empty string, so mDesc stays
            // non-null.
            mDesc     = "";
            mCheckBox = null;
            mRect     = new Rectangle(0, 0, 0, 0);   // Stub
            mULText   = Vector2.Zero;
            mFont     = null;
            mTextColor = Color.Black;
        }

        // First Set Member: Full Set Constructor:
        public void Set(string aDesc, MyImageButton aCheckBox,
                        Rectangle aRect,
                        SpriteFont aFont, Color aTextColor)
        {
            mDesc = aDesc;
            if( mDesc == null ) {
                mDesc = "";
            }
            // A fresh button is used here, so AlignTo's MoveTo on this item leaves the caller's
            // button where it was. This overload leaves mULText unchanged; it is recomputed only
            // by AlignTo or PropagateItem.
            if( aCheckBox != null ) {
                mCheckBox = new MyImageButton(aCheckBox);
            }
            else {
                mCheckBox = null;
            }

            mRect = aRect;

            mFont = aFont;
            mTextColor = aTextColor;
        }


        public void Set( string aDesc, MyImageButton aCheckBox ) {

            // Resetting first returns the rectangle, text position, font and colour to their
            // defaults. Only the description and checkbox survive.
            Reset();

            mDesc = aDesc;
            if( mDesc == null ) {
                mDesc = "";
            }
            // The reference is shared, so moving this item's checkbox also moves the caller's
            // button.
            mCheckBox = aCheckBox;
        }


        // Copy Set:
        public void Set( SelectItem from ) {

            // A null source leaves this item unchanged. mULText is not copied, so the copy needs
            // AlignTo or PropagateItem before drawing.
            if(from != null) {
                mDesc  = from.mDesc;
                if( mDesc == null ) {
                    mDesc = "";
                }

                if(from.mCheckBox != null) {
                    mCheckBox = new MyImageButton(from.mCheckBox);
                }
                else {
                    mCheckBox = null;
                }

                mRect  = from.mRect;

                mFont      = from.mFont;
                mTextColor = from.mTextColor;
            }
        }


        // Alignment:
        public void AlignTo(int aX, int aY, int aWidth, int aHeight) {
             
            // Example: AlignTo(100, 50, 200, 40) with a 20x20 checkbox puts the box at (105, 60).
            // With text 16 high, the text goes at (130, 62).
            mRect = new Rectangle(aX, aY, aWidth, aHeight);
            int xx, yy;

            // Align CheckBox MyImageButton
            if(mCheckBox != null) {
                xx = aX + 5;
                // This is integer division, so an odd height difference rounds the checkbox up by
                // half a pixel.
                yy = aY + ( aHeight - mCheckBox.ImSprite.ScreenArea.Height) / 2;
                mCheckBox.MoveTo(xx, yy);
            }

            // Align Label (at next space) to right of CheckBox
            Vector2 vv;
            // Without a font, a nominal 5x10 text size lets the layout still finish.
            if(mFont != null) {
                vv = mFont.MeasureString(mDesc);
            }
            else {
                logger.Warn(CLASS_NAME + ".AlignTo: mFont is null!");
                vv = new Vector2(5, 10);
            }
            
            if(mCheckBox != null) {
                // The text starts 10 pixels past the item's left edge plus the checkbox width.
                // This leaves 5 pixels of margin on each side of the box.
                xx = mRect.X + 10 + mCheckBox.ImSprite.ScreenArea.Width; 
            }
            else {
                xx = mRect.X + 10;
            }
            // The division runs in float because vv.Y is float. Only the sum is truncated to int.
            yy = (int)(mRect.Y + (mRect.Height - vv.Y) / 2);
            mULText = new Vector2(xx, yy);
            
        }


        //
        //   Logging/Debugging:
        //

        public override string ToString() {
            // Only whether a font is present is shown, not its details.
            string fontDesc = "(null)";
            if(mFont != null) { fontDesc = "(set)"; }
            string checkBoxDesc = "(null)";
            if(mCheckBox != null) {
                checkBoxDesc = mCheckBox.ToString();
            }
            return "Desc='" + mDesc + "'"
                + ", CheckBox='" + checkBoxDesc  + "'"
                + ", Rect=" + mRect
                + ", Font=" + fontDesc
                + ", TextColor=" + mTextColor
                ;
        }

        public void Logit(string indent, string hdr, NLog.LogLevel lvl ) {
            string fontDesc = "(null)";
            if(mFont != null) { fontDesc = "(set)"; }
            string checkBoxDesc = "(null)";
            if(mCheckBox != null) {
                checkBoxDesc = mCheckBox.ToString();
            }
            // Logit writes two lines. The second adds ULText, which ToString omits.
            logger.Log(lvl, indent + hdr + " Desc='" + mDesc + "'"
                + ", CheckBox='" + checkBoxDesc + "'"
                + ", Rect=" + mRect
                + ", Font=" + fontDesc
                );
            logger.Log(lvl, indent + "  TextColor=" + mTextColor
                 + ", ULText=" + mULText
                );
        }
        public void LogitL(string indent, string hdr, NLog.LogLevel lvl ) {
            string checkBoxDesc = "(null)";
            if(mCheckBox != null) {
                checkBoxDesc = mCheckBox.ToString();
            }
            // LogitL is the short form, with only the description and checkbox.
            logger.Log(lvl, indent + hdr + " Desc='" + mDesc + "'"
                + ", CheckBox='" + checkBoxDesc + "'"
                );
        }


        //
        //   XML Serialization/Deserialization:
        //      SEE: http://www.codeproject.com/KB/XML/serializingobjects.aspx
       

        public string ToXML() {
            try {

                XmlSerializer xs;
                // The serializer writes the public read/write properties except FontValue. Any
                // failure is logged and rethrown wrapped, with the original as the inner
                // exception.
                xs = new XmlSerializer(typeof(SelectItem));

                StringWriter sw;
                sw = new StringWriter();
                xs.Serialize(sw, this);
                string stemp = sw.ToString();
                return stemp;
            }
            catch (Exception eee) {
                logger.Error("SelectItem.ToXML: Exception '" + eee + "'");
                throw new Exception("SelectItem_ToXML", eee); // Forward
            }
        }
        // {end ToXML}


        public SelectItem FromXML(string xml) {

            // Null or empty input returns null without throwing. This instance is never modified;
            // a new object is returned.
            SelectItem dtemp = null;

            // Now, convert from XML back into object:
            if ((xml != null) && (xml.Length > 0)) {
                try {
                    XmlSerializer xs;
                    xs = new XmlSerializer(typeof(SelectItem));
                    dtemp = (SelectItem)xs.Deserialize(new StringReader(xml));
                }
                catch (Exception eee) {
                    logger.Error("SelectItem.FromXML: Got exception '" + eee + "'");
                    throw new Exception("SelectItem_FromXML", eee); // Forward
                }
            } // {end if have data}

            return dtemp;
        }
        // {end FromXML}


        //
        //   Helpers:
        //

        public void PropagateItem(
            Rectangle aBarBox,
            Vector2   aStartPos,
            SpriteFont aFont,
            Color      aTextColor
        ) {

            // PropagateItem sizes the item to its text, for laying items side by side in a bar.
            // Example: 60x16 text, a bar 30 high and a start of (200, 5) give a rectangle of (200,
            // 5, 80, 30) and text at (210, 14). The checkbox is neither moved nor counted in the
            // width.
            int paddingW = 10;
                          // horizontal padding

            mFont = aFont ;
            mTextColor = aTextColor;

            // Measure description text
            Vector2 vv;
            if(mFont != null) {  
                vv = mFont.MeasureString(mDesc);
            }
            else {
                // Error! Should not be null, log it
                logger.Error(CLASS_NAME + ".PropagateItem: mFont is null!");
                // This is the same nominal size used by AlignTo, so a missing font still yields a
                // rectangle.
                vv = new Vector2(5, 10); // Stub
            }
            int height = aBarBox.Height;     

            mRect = new Rectangle(
                (int)aStartPos.X,  // Use start pos from caller
                (int)aStartPos.Y,  // Use start pos from caller
                (int)vv.X + 2 * paddingW,
                height
            );

            // The trailing +2 nudges the text 2 pixels below true vertical centre.
            mULText = new Vector2( (int)aStartPos.X + paddingW,
                                   (int)(aStartPos.Y + (height - vv.Y) / 2) + 2
            );

        }
        // {end PropagateItem}


        public void Draw(GameTime gameTime,
                         SpriteBatch aSpriteBatch )
        {
            

            // Draw CheckBox
            if( mCheckBox != null ) {
                // The checkbox is drawn before the text, so the text lands on top where they
                // overlap.
                mCheckBox.Draw(gameTime, aSpriteBatch);
            }

            // Draw mDesc Text
            aSpriteBatch.DrawString(mFont, mDesc, mULText, mTextColor);

        }
        // {end Draw}


        public void SetWidth( int aWidth ) {
            // Only the width changes. The text position and checkbox keep their places.
            mRect.Width = aWidth;
        }

        public bool MouseInRect(MouseState aMouseState) {

            // Hit-testing covers only the checkbox area, not the whole item rectangle. An item
            // without a checkbox never reports a hit.
            if( mCheckBox == null ){
                return false; // If no link no control
            }

            return mCheckBox.LocInButton(aMouseState.X, aMouseState.Y);
        }

    } // {end Select Item Class Definition}

}
