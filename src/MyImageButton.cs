using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MidaRo.QuadaTor;
// the xml thing
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using NLog;

namespace MidaRo.BribeVan
{
	// A clickable button with a custom image.
	[System.Serializable()]
  public class MyImageButton: SurfaceItem  // Left,Top,Right,Bottom is screen rectangle
	{
	  public static string CLASS_NAME = typeof(MyImageButton).Name;
    private GmMultiSprite mImSprite; // the image
	  private Vector2 mLoc; 
	  // Filename or sheet name for the image we are using
	  private string mSheetName;

	  private bool mIsHighlighted;
	  public int Width { get { return mImSprite.Width; } }
	  public int Height { get { return mImSprite.Height; } }
	  public GmMultiSprite ImSprite 
		{
			get { return mImSprite; }
			set { mImSprite=value; }
		}
	  public Vector2 Loc 
		{
			get { return mLoc; }
	    set { mLoc = value; }
		}
	  public bool IsHighlighted { 
			get { return mIsHighlighted; }
			set { mIsHighlighted = value; }
	  }
		public string SheetName 
		{
			get { return mSheetName; }
		  set { mSheetName = value; }
		}

		// the deserializer wants a default constructor
		public MyImageButton()
		{
			// Reset leaves mImSprite null, so Width, Height, Draw and MoveTo throw until a sprite
			// is set, e.g. by deserialization.
			Reset();
		}

    public MyImageButton(Vector2 aLoc, Texture2D aImage, string aSheetName)
    {
			Set("deftName", aLoc, aImage, aSheetName);
    }
    public MyImageButton(string aName, Vector2 aLoc, Texture2D aImage, string aSheetName)
    {
			Set(aName, aLoc, aImage, aSheetName);
    }

    public MyImageButton(Vector2 aLoc, Texture2D aImage, SpriteSheetList aList)
    {
			Set("deftName", aLoc, aImage, aList);
		}
    public MyImageButton(string aName, Vector2 aLoc, Texture2D aImage, SpriteSheetList aList)
    {
			Set(aName, aLoc, aImage, aList);
		}

    public MyImageButton(MyImageButton aButton)
    {
      Set(aButton);
    }

	  // set to nothing
    public void Reset() 
		{
      // An empty name with a zero rectangle makes the button unclickable until an image is set.
      Set("", new Rectangle(0,0,0,0));
			mSheetName = "";
      mImSprite = null;
      mIsHighlighted = false;
      mLoc = new Vector2(10, 10);
    }
    // Creates image using sheet file (assuming XML)
    public void Set(string aName, Vector2 aLoc, Texture2D aImage, string aSheetName)
    {
      // Reset first so nothing from an earlier image survives; mLoc and the sheet name are then
      // overwritten.
      Reset();
      mLoc = aLoc;
			// fyi: this assumes there is no text, but just an image
			mSheetName = aSheetName;
      // The sheet name is stored bare, but the sprite is loaded from it under the "XML\" folder,
      // so a name of "Buttons.xml" loads "XML\Buttons.xml".
      mImSprite = new GmMultiSprite(mLoc, false, aImage, @"XML\" + aSheetName);
      // The clickable area is whatever screen area the sprite reports at this location.
      Set(aName, mImSprite.ScreenArea);
		}

    // Creates image with given statusSheetList of possible images
    public void Set(string aName, Vector2 aLoc, Texture2D aImage, SpriteSheetList aList)
    {
      Reset();
      mLoc = aLoc;
			mSheetName = aList.FileName;
			// fyi: this assumes there is no text, but just an image
      mImSprite = new GmMultiSprite(mLoc, false, aImage, aList);
      Set(aName, mImSprite.ScreenArea);
    }
    // Set the value of this from another MyImageButton
    public void Set(MyImageButton from)
    {
			mSheetName = from.mSheetName;
			mLoc = from.mLoc;
      // Deep-copies the sprite so the two buttons can move and draw independently; from.mImSprite
      // must not be null here.
      mImSprite = new GmMultiSprite(from.mImSprite);
			// The screen area is taken from the copied sprite, not from the source's stored area.
			Set(from.mName, mImSprite.ScreenArea);
      mIsHighlighted = from.mIsHighlighted;
		}

	  public override string ToString()
	  {
	    string imsp = "(null)";
			string tx = "Tx null";
			string sheet = "Sheet null";
      if (mImSprite != null) 
			{
				if (mImSprite.Tx != null) tx = "Tx set";
				if (mImSprite.Sheet != null) sheet = "Sheet cnt=" + mImSprite.Sheet.GetCount();
        imsp = mImSprite.ScreenArea.ToString() + "," + tx + "," + sheet;
      }
      string str = "MyImageButton: ImSprite=[" + imsp + "]" + ", IsHighlighted=" +
        mIsHighlighted + ", Name='" + mName + "'";
	    return str;
	  }

		// Log string with a prefix string (indent) and header
		public void Logit(string indent, string hdr, LogLevel lvl) 
		{
			string imsp = "(null)";
			if(mImSprite != null) imsp = mImSprite.ToString();
			// local
      logger.Log(lvl,indent+hdr+" MyImageButton: Loc="+mLoc+", Name='"+
				mName+"', IsHigh="+mIsHighlighted+", SheetName='"+mSheetName+"'");
      logger.Log(lvl, indent + "  ImSprite=[" + imsp + "]");
      logger.Log(lvl,indent+"End of MyImageButton");
		}
		public void LogitL(string indent, string hdr, LogLevel lvl) 
		{
			string imsp = "(null)";
			if(mImSprite != null) imsp = mImSprite.ToString();
			// local
      logger.Log(lvl,indent+hdr+" MyImageButton: Loc="+
				mLoc+", ImSprite="+imsp+", Name='"+mName+"'");
		}

	  // convert this button to xml and spit it out
    // Important: the serialization is controlled by the attributes of
    // the fields/properties as well as the class attributes
	   public string ToXML()
    {
      try
      {
        MemoryStream stream = new MemoryStream();
        XmlSerializer xSerial = new XmlSerializer(typeof(MyImageButton));

        // Need indentation, therefore use an indenting writer
        XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
        writer.Formatting = System.Xml.Formatting.Indented;
        writer.Indentation = 2;
        xSerial.Serialize(writer, this);
        // Read the bytes back through the writer's stream; the text is produced from the whole
        // buffer, so the result includes any byte-order mark the UTF8 writer put first.
        stream = (MemoryStream) (writer.BaseStream);
        string str = MyImageButton.UTF8ByteArrayToString(stream.ToArray());
        return str;
      }
      catch (Exception e) 
			{
        logger.Error("MyImageButton.ToXML: Exception '"+e+"'");
        // The original exception is kept as the inner exception so callers see the root cause.
        throw new Exception("MyImageButton_ToXML", e);
      }
    }
    static String UTF8ByteArrayToString(Byte[] characters) {
      UTF8Encoding encoding = new UTF8Encoding();
      String constructedString = encoding.GetString(characters); 
      return (constructedString);
    }

    // Deserialize given Xml string into a MyImageButton image resource
    // Returns null if string is null/empty
    public MyImageButton FromXML(String xml) 
		{
      MyImageButton ret = null;
      // Null or empty input skips the serializer and returns null instead of throwing.
      if (xml != null && xml.Length > 0) 
			{
        try
        {
          XmlSerializer xSerial = new XmlSerializer(typeof(MyImageButton));
          XmlReaderSettings settings = new XmlReaderSettings();
          // DTDs are refused and no resolver is set, so the XML cannot pull in outside entities or
          // files.
          settings.DtdProcessing = DtdProcessing.Prohibit;
          settings.XmlResolver = null;
          using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
          {
            ret = (MyImageButton)xSerial.Deserialize(reader);
          }
        }
				catch(Exception e)
				{
          logger.Error("MyImageButton.FromXML: Got exception '" + e + "'");
          throw new Exception("MyImageButton_FromXML", e);
        }
      }
      return ret;
    }

		// Write this serialized button to a file
    public bool WriteFile(string fileName)
    {
      try
      {
        // The XML is made before the file is opened, so a failure leaves the file as it was.
        string xmlConfigData = ToXML();
        using StreamWriter xmlFile = new StreamWriter(fileName); // for writing xml file
        xmlFile.Write(xmlConfigData);
        xmlFile.Close();
      }
      catch (Exception e) 
			{
        // Every failure is logged and reported as false; no exception reaches the caller.
        logger.Error(CLASS_NAME + ".WriteFile: Got exception '" + e + "'");
				return(false);
      }

      return true;
    }
    // Read from xml file, put into button
    public bool ReadFile(string fileName)
    {
			// Always overwritten by ReadToEnd before use; the value only matters if the
			// constructor throws.
			string xmlData = "\0";
      StreamReader xmlFile;

			try 
			{
        xmlFile = new StreamReader(fileName);
        xmlData = xmlFile.ReadToEnd();
        xmlFile.Close();
        // FromXML returns null for empty text, and Set(null) then throws on from.mSheetName; that
        // is caught below, so an empty file makes ReadFile return false.
        Set(FromXML(xmlData));
      }
			catch(Exception e)
			{
        logger.Error(CLASS_NAME + ".ReadFile: Got exception '" + e + "'");
				return(false);
      }
      return true;
    }
		//////////////////////////////////////////////////////////////////////////
	  public bool LocInButton(int aX, int aY) // xy in app coords
	  {
	    // Hit testing uses the base class screen area, which only Set and MoveTo refresh.
	    return CoordinatesWithinArea(aX, aY);
	  }

	  /// <summary>
	  /// Both coordinates are unused; any call clears the highlight.
	  /// </summary>
	  public void ClearExisting(int aCurrentX, int aCurrentY)
	  {
	    mIsHighlighted = false;
	  }

	  /// <summary>
	  /// The argument is unused; any call highlights the button.
	  /// </summary>
	  public void NewMouseLoc(int aCurrentX)
	  {
	    mIsHighlighted = true;
	  }

	  public void Draw(GameTime gameTime, SpriteBatch aSpriteBatch) 
		{
	    // Frame 1 of the sprite sheet is the highlighted picture and frame 0 the normal one.
	    if (mIsHighlighted)
	    {
	      mImSprite.Draw(aSpriteBatch, 1);
	    }
	    else
	    {
	      mImSprite.Draw(aSpriteBatch, 0);
	    }
		}

		/***************************************************
		 * GetRect:
		 * Returns the clickable screen area, or an empty
		 * rectangle if there is no image
		 ***************************************************/
		public Rectangle GetRect()
		{
      // Without a sprite the stored area may be stale, so an empty rectangle is returned.
      if (mImSprite == null) return Rectangle.Empty;
      return mScreenArea;
		}

	  // note: need to adjust the ScreenArea
    public void MoveTo(int aX, int aY)
    {
      mLoc = new Vector2(aX, aY);
      // The sprite and the stored screen area must move together, or hit tests use the old place.
      mImSprite.UpLeftPoint= new Vector2(aX, aY);
      mScreenArea = mImSprite.ScreenArea;
    }

		public override string GetDerivedType()
		{
			return(CLASS_NAME);
		}
	} // end of MyImageButton

} // end of ns MidaRo.BribeVan
