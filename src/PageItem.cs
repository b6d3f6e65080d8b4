/*
 * Describes one element of a page: a line of text with an optional image and an optional clickable
 * link. Its position is kept twice, as two integers, mOver and mDown, and as the string Pos,
 * "over:down", which is what goes to XML. Negative integers stand for named positions, written as
 * words such as "ctr" or "title". Reset and Set with values build Pos through Compress. After
 * loading, SetDerived runs Uncompress to go the other way, resolves color, texture and font, and
 * measures the text to place the item for Draw.
 */
using System;
using System.Xml.Serialization;
using NLog;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using MidaRo.QuadaTor;


namespace MidaRo.BribeVan
{
   //--------------------- PageItem ------------------------
   // In memory, the pos "over" is an integer and can be 
   //    set to the coordinate or a negative for a special
   //    condition code. When saving to XML, the
   //    pos field will only be the string with the coords 
   //    in human readable form. The "mOver" and "mDown"
   //    are integers holding the in-memory form, and have
   //    the XmlIgnore attribute.
   //-------------------------------------------------------
   [SerializableAttribute()]
   public class PageItem
   {
      // Meaning of the special coordinates
      public const int START_COORD = -1;
      /// <summary>
      /// All codes are negative, while real coordinates are pixel values of zero or more;
      /// SpecCoordToInt and IntToSpecCoord map each code to and from its word in Pos.
      /// </summary>
      public const int CUR_COORD = -2;
      public const int CENTER_COORD = -3;
      public const int TOP_INSET = -4;
      public const int BOTTOM_INSET = -5;
      public const int TITLE = -6;

      /// <summary>
      /// Full type name, used as the prefix of log messages.
      /// </summary>
      public static string CLASS_NAME = typeof(PageItem).ToString();
      private static Logger logger = LogManager.GetCurrentClassLogger();
     
      //
      // ********** XML serialized fields ************
      //
      private String mPos;   // Coordinate, X1:Y1 -- format for XML, only for I/O
      private String mLink;  // Link command on L-click
      /// <summary>
      /// Point size used by SetDerived to pick the font by content name; 18 after Reset.
      /// </summary>
      private int    mFontSize;
      /// <summary>
      /// Color name read from XML and turned into mFontColor by Globals.StringToColor; null or
      /// empty means black.
      /// </summary>
      private String mFColor;
      private String mText;  
      /// <summary>
      /// Texture name that SetDerived looks up in the TextureList; empty after Reset.
      /// </summary>
      private String mImage;

      //
      // ********** Local variables - no XML! ************
      //
      private int    mOver;
      private int    mDown;
      // The following are local, must be initialized from the mPos, mFont, etc
      private SpriteFont mFont;
      private Texture2D mImageTx;
      private Microsoft.Xna.Framework.Color mFontColor;

      /// <summary>
      /// Top-left corner where Draw puts both text and image; a negative X or Y makes Draw skip the
      /// item.
      /// </summary>
      private Vector2  mItemLoc;
      /// <summary>
      /// Size of the measured text plus 4 pixels of height; the link underline sits in its bottom 4
      /// pixels.
      /// </summary>
      private Rectangle mItemRect;
      private Rectangle mLinkRect;

      //
      //---------------------- Public Props [ Set/Get ] -------------------
      //

      public String Pos
      {
         get { return mPos;  }
         set { mPos = value;  }
      }

      [XmlIgnore]
      public int  Over
      {
         get { return mOver; }
         set { mOver = value; }
      }

      [XmlIgnore]
      public int Down
      {
         get { return mDown; }
         set { mDown = value; }
      }

      [XmlIgnore]
      public Vector2 ItemLoc
      {
         get { return mItemLoc; }
         set { mItemLoc = value; }
      }
      [XmlIgnore]
      public Rectangle ItemRect
      {
         get { return mItemRect; }
         set { mItemRect = value; }
      }
      [XmlIgnore]
      public Rectangle LinkRect
      {
         get { return mLinkRect; }
         set { mLinkRect = value; }
      }

      // [ Set/Get ] These get set from the mXXXX value when written to the file
      //             or need conversion from that form to work in memory
      public String Link
      {
         get { return mLink; }
         set { mLink = value; }
      }
      public int FontSize
      {
         get { return mFontSize; }
         set { mFontSize = value; }
      }
      [XmlIgnore]
      public SpriteFont Font
      {
         get { return mFont; }
         set { mFont = value; }
      }
      public String FColor
      {
         get { return mFColor; }
         set { mFColor = value; }
      }
      [XmlIgnore]
      public Microsoft.Xna.Framework.Color FontColor
      {
         get { return mFontColor; }
         set { mFontColor = value; }
      }
      public String Text
      {
         get { return mText; }
         set { mText = value; }
      }
      public String Image
      {
         get { return mImage; }
         set { mImage = value; }
      }
      [XmlIgnore]
      public Texture2D ImageTx
      {
         get { return mImageTx; }
         set { mImageTx = value; }
      }

      //
      // --------------------- Constructors -------------------------
      //
      public PageItem()
      {
         Reset();
      }

      public PageItem( int aOver, int aDown, string aLink, int aFontSize,
                             string aFColor, string aText, string aImage,
                             SpriteFontList aFontList, TextureList aTextureList )
      {
         Set(aOver, aDown, aLink, aFontSize, aFColor, aText, aImage, aFontList, aTextureList);
      }
      /// <summary>
      /// Copies every field, including the derived font, texture and rectangles, so the copy can be
      /// drawn without SetDerived; the font and texture objects are shared, not duplicated.
      /// </summary>
      public PageItem(PageItem aItem)
      {
         Set(aItem);
      }

      public override String ToString()
      {
         return "Pos=" + this.mPos + ", Over=" + this.mOver + ", Down=" + this.mDown 
            + ", Link='" + this.mLink + "', FontSize=" + this.mFontSize 
            + ", FColor=" + this.mFColor + ", mText='" + this.mText + "', mImage='" + this.mImage 
            + "'";
      }

      /// <summary>
      /// Like ToString, but also logs the texture size and whether a font is set.
      /// </summary>
      public void Logit(String indent, String hdr, NLog.LogLevel lvl)
      {
         String sTx = "null";
         if (mImageTx != null)
            sTx = "(" + mImageTx.Width + "," + mImageTx.Height + ")";
         String sFont ="null";
         if (this.mFont != null)
            sFont = "(set)";
         logger.Log(lvl, indent + hdr + " Pos='" + mPos + "', Over=" + mOver
            + ", Down=" + mDown + ", Link='" + mLink + "'");
         logger.Log(lvl, indent + "    FontSize=" + mFontSize + ", Font=" + sFont + ", FColor=" + mFColor
            + ", mText='" + mText + "', mImage='" + mImage + "', mImageTx=" + sTx);
      }

      /// <summary>
      /// One-line short form without the integer coordinates or any derived fields.
      /// </summary>
      public void LogitL(String indent, String hdr, NLog.LogLevel lvl)
      {
         logger.Log(lvl, indent + hdr + " Pos='" + mPos + "', Sz " + mFontSize + " (" + mFColor + ")"
            + ", Link='" + mLink + "', Text='" + mText + "', mImage='" + mImage + "'");
      }

      /// <summary>
      /// Draws the text first, then the link underline as aWhite tinted blue across mLinkRect, then
      /// the image at the same top-left, so an image covers any text it overlaps.
      /// </summary>
      public void Draw(GameTime gameTime, SpriteBatch aSpriteBatch, Texture2D aWhite)
      {
         if (mItemLoc.X < 0 || mItemLoc.Y < 0)
            return;
         if (this.mText.Length > 0)
            aSpriteBatch.DrawString(mFont, mText, mItemLoc, mFontColor);
         if (mLink.Length > 0)
            aSpriteBatch.Draw(aWhite, mLinkRect, Microsoft.Xna.Framework.Color.Blue);
         if (mImageTx != null)
            aSpriteBatch.Draw(mImageTx, mItemLoc, Color.White);
      }

      /// <summary>
      /// Both coordinates go to START_COORD, so Compress makes Pos "strt:strt". Derived font,
      /// texture, color and rectangles are left as they were.
      /// </summary>
      public void Reset()
      {
         mOver = START_COORD;
         mDown = START_COORD;
         mLink = "";
         mFontSize = 18;
         mFColor = "black";
         mText = "";
         mImage = "";
         Compress();
      }

      /// <summary>
      /// Stores the raw values and rebuilds Pos; font, color, texture and location are not worked
      /// out here, so SetDerived is still needed before Draw.
      /// </summary>
      public void Set(int aOver, int aDown, string aLink, int aFontSize,
                            string aFColor, string aText, string aImage,
                            SpriteFontList aFontList, TextureList aTextureList)
      {
         mOver = aOver;
         mDown = aDown;
         mLink = aLink;
         mFontSize = aFontSize;
         mFColor = aFColor;
         mText = aText;
         mImage = aImage;
         Compress();
      }

      public void Set(PageItem from)
      {
         mPos = from.mPos;
         mOver = from.mOver;
         mDown = from.mDown;
         mLink = from.mLink;
         mFontSize = from.mFontSize;
         mFColor = from.mFColor;
         mText = from.mText;
         mImage = from.mImage;
         mFont = from.mFont;
         mImageTx = from.mImageTx;
         mFontColor = from.mFontColor;

         mItemLoc = from.mItemLoc;
         mItemRect = from.mItemRect;
         mLinkRect = from.mLinkRect;
      }
      /// <summary>
      /// Example: mOver 120 and mDown CENTER_COORD give Pos "120:ctr".
      /// </summary>
      public void Compress()
      {
         mPos = IntToSpecCoord(mOver) + ":" + IntToSpecCoord(mDown);
      }
      /// <summary>
      /// Turns the XML-side fields into drawing state in order. Pos becomes mOver and mDown, FColor
      /// becomes mFontColor, Image a texture and FontSize a font. The location comes last because
      /// it needs the font to measure the text.
      /// </summary>
      public void SetDerived(SpriteFontList aFontList, TextureList aTextureList)
      {
         logger.Debug(CLASS_NAME + "SetDerived: start, Pos='" + mPos + "', aFontList cnt=" + aFontList?.GetCount() 
               + ", aTextureList cnt=" + aTextureList?.GetCount() );
         
         Uncompress();

         if (mFColor == null || mFColor.Length < 1)
            mFontColor = Microsoft.Xna.Framework.Color.Black;
         else
            mFontColor = Globals.StringToColor(mFColor);

         // Without a font list the font stays unset and the location, which measures the text,
         // is not worked out; without a texture list the image stays unset.
         if (aTextureList != null)
            mImageTx = aTextureList.GetTexture2D(mImage);
         if (aFontList == null)
            return;

         SpriteFontItem fitem;
         // Tries the bold font first, then the plain one, then the list's default: size 18 looks
         // up "Arial18Bold", then "Arial18".
         fitem = aFontList.GetContentName("Arial"+mFontSize+"Bold");
         if (fitem == null)
            fitem = aFontList.GetContentName("Arial"+mFontSize);
         if (fitem == null)
         {
            logger.Error(CLASS_NAME+ ".SetDerived: Can't find font for 'Arial"+mFontSize + "Bold' or 'Arial" + mFontSize + "', using default font");
            fitem = aFontList.GetDefaultFont();
         }
         mFont = fitem.SpriteFontValue;

         // Passes the raw coordinates, so a negative code gives a negative location and Draw skips
         // the item until SetItemLoc is called with pixel values.
         SetItemLoc(mOver, mDown);
      }

      /// <summary>
      /// Splits Pos on ':'. Anything other than exactly two fields, such as "10" or "1:2:3", sets
      /// both coordinates to 0, as does an exception from the conversion. "120:ctr" gives 120 and
      /// CENTER_COORD.
      /// </summary>
      private void Uncompress()
      {
         char[] delimit = { ':' };
         string[] arr;
         arr = mPos.Split(delimit);
         if (arr.Length != 2)
         {
            logger.Warn(CLASS_NAME + ".Uncompress: PageItem '" + mPos + "' has wrong num of fields (" + arr.Length + "), reseting");
            mOver = 0;
            mDown = 0;
            return;
         }
         try
         {
            mOver = SpecCoordToInt(arr[0]);
            mDown = SpecCoordToInt(arr[1]);
         }
         catch (Exception e)
         {
            logger.Error(CLASS_NAME + ".Uncompress: got ex:" + e + ", resetting");
            mOver = 0;
            mDown = 0;
         }
      }
      /// <summary>
      /// Needs mFont set, since the text is measured. Example: location (100,50) and text measuring
      /// 80 by 20 give mItemRect (100,50,80,24) and mLinkRect (100,70,80,2), or a thickness of 3
      /// when the client is over 1000 pixels high.
      /// </summary>
      public void SetItemLoc(int aOver, int aDown)
      {
         mItemLoc = new Vector2(aOver, aDown);
         Vector2 size = mFont.MeasureString(mText);
         mItemRect = new Rectangle((int)mItemLoc.X, (int)mItemLoc.Y, (int)size.X, (int)size.Y+4);
         // Underline for link area. Thicker underline in the 1080p version
         int underLn = 2;
         if (ScreenDimensions.mClientHeight > 1000)
            underLn = 3;
         mLinkRect = new Rectangle(mItemRect.X, mItemRect.Y + mItemRect.Height - 4, mItemRect.Width, underLn);
      }

      // Translate the In coordinate to the In-Mem coordinate
      private int SpecCoordToInt(string aCoord)
      {
         // Words must match exactly, in lower case. Other text is parsed as an integer, and
         // anything unparsable, such as "left", falls back to START_COORD. A number written as
         // "-3" parses to the same value as CENTER_COORD.
         if (aCoord == "cur")
            return CUR_COORD;
         if (aCoord == "ctr")
            return CENTER_COORD;
         if (aCoord == "strt")
            return START_COORD;	
         if (aCoord == "tinset")
            return TOP_INSET;
         if (aCoord == "binset")
            return BOTTOM_INSET;	
         if (aCoord == "title")
           return TITLE;	
         try
         {
            return int.Parse(aCoord);
         }
         catch (Exception)
         {
            return START_COORD;
         }
      }
      // Translate the In-Mem coordinate to the In coordinate
      private string IntToSpecCoord( int aCoord )
      {
         // Inverse of SpecCoordToInt: codes become their words and other values their decimal
         // text, so a round trip through Pos keeps the value.
         if (aCoord == START_COORD)
            return "strt";
         if (aCoord == CUR_COORD)
            return "cur";
         if (aCoord == CENTER_COORD)
            return "ctr";
         if (aCoord == TOP_INSET)
            return "tinset";
         if (aCoord == BOTTOM_INSET)
            return "binset";
         if (aCoord == TITLE)
            return "title";
         return aCoord.ToString();
      }

  }
}
