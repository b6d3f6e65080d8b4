/*
 * Holds one entry of a drop-down menu: its label, the command string it stands for, a hit
 * rectangle, a font, a text color and an active flag. A caller fills the label and command through
 * a constructor or Set. It then calls PropagateHeader or PropagateItem with a bar box and a start
 * position, which measures the label and sets both the hit rectangle and the label's upper-left
 * point. Draw and MouseInRect rely on that layout. ToXML and FromXML round-trip the public
 * properties through XmlSerializer, which skips the font.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Runtime.Serialization.Json;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using NLog;

namespace MidaRo.BribeVan
{
  [Serializable]
  public class DropMenuItem
  {

    /// <summary>
    /// Full type name, used as a prefix in log messages.
    /// </summary>
    public static string CLASS_NAME = typeof(DropMenuItem).ToString();

    private static NLog.Logger logger = LogManager.GetCurrentClassLogger();


    ////   Properties

    private string mDesc;
    public  string Desc
    {
      get
      {
        return mDesc;
      }
      set
      {
        mDesc = value;
      }
    }
    private string mCommand;
    public  string  Command                     // Command to execute when this item selected
    {
      get
      {
        return mCommand;
      }
      set
      {
        mCommand = value;
      }
    }
    private Rectangle mRect;
    public  Rectangle Rect                      // Rectangle of this item, to detect mouse hits
    {
      get
      {
        return mRect;
      }
      set
      {
        mRect = value;
      }
    }
    /// <summary>
    /// Upper-left point where Draw puts the label. It has no property, so XML leaves it out, and
    /// Set(DropMenuItem) does not copy it. Run a Propagate method again after loading or copying an
    /// item.
    /// </summary>
    private Vector2 mULText;
    private SpriteFont mFont;
    /// <summary>
    /// XmlSerializer skips this, so an item read by FromXML has a null font until a Propagate
    /// method assigns one.
    /// </summary>
    [XmlIgnore]
    public  SpriteFont FontValue
    {
      get
      {
        return mFont;
      }
      set
      {
        mFont = value;
      }
    }
    private Color mTextColor;
    public  Color TextColor
    {
      get
      {
        return mTextColor;
      }
      set
      {
        mTextColor = value;
      }
    }
    /// <summary>
    /// Draw shows inactive items in gray whatever TextColor holds.
    /// </summary>
    private bool mIsActive;
    public  bool IsActive                       // True if active
    {
      get
      {
        return mIsActive;
      }
      set
      {
        mIsActive = value;
      }
    }


    ////   Methods

    public DropMenuItem()
    {
      Reset();
    }

    public DropMenuItem(string aDesc, string aCommand, Rectangle aRect, SpriteFont aFont, Color aTextColor, bool aIsActive)
    {
      Set(aDesc, aCommand, aRect, aFont, aTextColor, aIsActive);
    }

    public DropMenuItem(string aDesc, string aCommand, bool aIsActive)
    {
      Set(aDesc, aCommand, aIsActive);
    }

    public DropMenuItem(DropMenuItem aItem)
    {
      Set(aItem);
    }

    public void Reset()
    {
      // Empty strings, a zero rectangle, no font, black text and inactive is the starting state
      // for a new item.
      mDesc      = "";
      mCommand   = "";
      mRect      = new Rectangle(0,0,0,0);
      mULText    = Vector2.Zero;
      mFont      = null;
      mTextColor = Color.Black;
      mIsActive  = false;
    }

    public void Set(string aDesc, string aCommand, Rectangle aRect, SpriteFont aFont, Color aTextColor, bool aIsActive)
    {
      mDesc      = aDesc;
      mCommand   = aCommand;
      mRect      = aRect;
      mFont      = aFont;
      mTextColor = aTextColor;
      mIsActive  = aIsActive;
    }

    public void Set(string aDesc, string aCommand, bool aIsActive)
    {
      // Clearing first means rectangle, font and color fall back to Reset's values, and only the
      // label, command and active flag come from the arguments.
      Reset();
      mDesc     = aDesc;
      mCommand  = aCommand;
      mIsActive = aIsActive;
    }

    public void Set(DropMenuItem from)
    {
      // A null source leaves this item unchanged.
      if (from != null)
      {
        mDesc      = from.mDesc;
        mCommand   = from.mCommand;
        mRect      = from.mRect;
        mFont      = from.mFont;
        mTextColor = from.mTextColor;
        mIsActive  = from.mIsActive;
      }
    }

    public override string ToString()
    {
      return "Desc='"+mDesc+"', Command='"+mCommand+"', Rect="+mRect+", Font="+mFont+", TextColor="+mTextColor+", IsActive="+mIsActive;
    }

    public void Logit(string indent, string hdr, LogLevel lvl)
    {
      // Logs the label, command, rectangle and font, then the color and active flag on a second
      // indented line.
      logger.Log(lvl, indent+hdr+" Desc='"+mDesc+"', Command='"+mCommand+"', Rect="+mRect+", Font="+mFont);
      logger.Log(lvl, indent+"  TextColor="+mTextColor+", IsActive="+mIsActive);
    }

    public void LogitL(string indent, string hdr, LogLevel lvl)
    {
      // Short form with only the label, command and active flag.
      logger.Log(lvl, indent+hdr+" Desc='"+mDesc+"', Command='"+mCommand+"', IsActive="+mIsActive);
    }


    // Serialize the class as xml and return as string
    public string ToXML()
    {
      // Any serializer failure is logged and rethrown, wrapped in a plain Exception that carries
      // the original as its inner exception.
      try
      {
        XmlSerializer serial = new XmlSerializer(typeof(DropMenuItem));

        StringWriter writer = new StringWriter();

        serial.Serialize(writer, this);

        return writer.ToString();
      }
      catch (Exception e)
      {
        logger.Error("DropMenuItem.ToXML: Exception '"+e+"'");
        throw new Exception("DropMenuItem_ToXML", e);
      }
    }


    // Create DropMenuItem from serialized data in xml string
    public DropMenuItem FromXML(string xml)
    {
      // Ignores this instance and returns a new item. Null or empty text gives null, and a parse
      // failure is logged and rethrown wrapped.
      DropMenuItem item = null;

      if (xml != null && xml.Length > 0)
      {
        try
        {
          XmlSerializer serial = new XmlSerializer(typeof(DropMenuItem));

          item = (DropMenuItem)serial.Deserialize(new StringReader(xml));
        }
        catch (Exception e)
        {
          logger.Error("DropMenuItem.FromXML: Got exception '"+e+"'");
          throw new Exception("DropMenuItem_FromXML", e);
        }
      }

      return item;
    }

    public void PropagateHeader(Rectangle aBarBox, Vector2 aStartPos, SpriteFont aFont, Color aTextColor)
    {
      // width of all boxes
      int width = 10;

      // Overwrites any font and color set earlier, so the last Propagate call decides how Draw
      // renders the label.
      mFont      = aFont;
      mTextColor = aTextColor;

      Vector2 strSz;
      if (mFont != null)
        strSz = mFont.MeasureString(mDesc);
      else
      {
        logger.Error(CLASS_NAME+".PropagateHeader: mFont is null!");
        // Without a font the label counts as 5 by 10 pixels, so the rectangle is still 25 wide and
        // the layout goes on.
        strSz = new Vector2(5,10);
      }
      int barHt = aBarBox.Height;
      // The rectangle starts at the start position, spans the label plus 10 pixels of padding on
      // each side, and takes the bar's height. For a 60 by 14 label at (100,5) in a 30 high bar,
      // it becomes (100,5,80,30).
      mRect = new Rectangle((int)aStartPos.X, (int)aStartPos.Y, (int)strSz.X+2*width, barHt);
      // The text sits 10 pixels in and is centered vertically, then moved down 2. In the same
      // example Y is (int)(5 + 8) + 2 = 15, giving (110,15).
      mULText = new Vector2((int)aStartPos.X + width, (int)(aStartPos.Y + (barHt-strSz.Y)/2)+2);
    }

    /// <summary>
    /// Computes the same layout as PropagateHeader; only the logged method name differs.
    /// </summary>
    public void PropagateItem(Rectangle aBarBox, Vector2 aStartPos, SpriteFont aFont, Color aTextColor)
    {
      // width of all boxes
      int width = 10;

      mFont      = aFont;
      mTextColor = aTextColor;

      Vector2 strSz;
      if (mFont != null)
        strSz = mFont.MeasureString(mDesc);
      else
      {
        logger.Error(CLASS_NAME+".PropagateItem: mFont is null!");
        strSz = new Vector2(5,10);
      }
      int barHt = aBarBox.Height;
      mRect = new Rectangle((int)aStartPos.X, (int)aStartPos.Y, (int)strSz.X+2*width, barHt);
      mULText = new Vector2((int)aStartPos.X + width, (int)(aStartPos.Y + (barHt-strSz.Y)/2)+2);
    }

    public void Draw(GameTime gameTime, SpriteBatch aSpriteBatch)
    {
      Color clr = mTextColor;

      if (!mIsActive)
        clr = Color.Gray;

      // Uses the font and position from the last Propagate call.
      aSpriteBatch.DrawString(mFont, mDesc, mULText, clr);
    }

    public void SetWidth(int aWidth)
    {
      // Changes only the hit width; the label stays where the Propagate call put it.
      mRect.Width = aWidth;
    }

    public bool MouseInRect(MouseState  aMouseState)
    {
      // Rectangle.Contains counts the left and top edges as inside but not the right and bottom
      // ones.
      return mRect.Contains(aMouseState.X, aMouseState.Y);
    }

  }

}
