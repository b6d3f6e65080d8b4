/*
 * Keeps the colours, font and text of a status strip across the bottom of a client area and draws
 * it with a SpriteBatch. The Set overload that takes client sizes is used by the main
 * constructors: it clears every field through Reset, stores the inputs, then sizes the strip from
 * the font's line height. SetText then centres text inside that strip, so it must run after the
 * strip has been sized. Draw paints the border texture, then the inner texture inset by two
 * pixels, then the text. The copy constructor and Set(StatusBar) share the same texture and font
 * objects instead of cloning them.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using NLog;


using System.Xml.Serialization;

namespace MidaRo.BribeVan
{
  /// <summary>
  /// I'm creating this to contain and draw the status bar.  
  /// </summary>
  [Serializable]
  public class StatusBar : SurfaceItem
  {
    /// <summary>
    /// Holds the type name that GetDerivedType returns.
    /// </summary>
    public static string CLASS_NAME = typeof(StatusBar).Name;
    //----------------------------------------------
    // Object Variables


    public Texture2D BorderColor
    {
      get { return mBorderColor; }
      set { mBorderColor = value; }
    }

    public Texture2D InnerColor
    {
      get { return mInnerColor; }
      set { mInnerColor = value; }
    }

    public SpriteFont FontValue
    {
      get { return mFont; }
      set { mFont = value; }
    }

    public Color TextColor
    {
      get { return mTextColor; }
      set { mTextColor = value; }
    }

    public String Text
    {
      get { return mText; }
      set { mText = value; }
    }

    public Vector2 TextLoc
    {
      get { return mTextLoc; }
      set { mTextLoc = value; }
    }


    private Texture2D mBorderColor = null;
    private Texture2D mInnerColor = null;
    private SpriteFont mFont = null;
    private Color mTextColor = Color.Black;
    private string mText = "";
    private Vector2 mTextLoc = Vector2.Zero;


    //----------------------------------------------

    /// <summary>
    /// Null Constructor
    /// </summary>
    public StatusBar() 
    {
      Reset();
    }

    //----------------------------------------------



    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="aBorderColor"></param> 
    /// <param name="aInnerColor"></param> 
    /// <param name="aFont"></param> 
    /// <param name="aTextColor"></param> 
    /// <param name="aText"></param> 
    /// <param name="aClientHeight"></param> 
    /// <param name="aClientWidth"></param> 
    public StatusBar(Texture2D aBorderColor, Texture2D aInnerColor
                      , SpriteFont aFont, Color aTextColor, string aText
                      , int aClientHeight, int aClientWidth)
    {
      // This overload stores the fixed name "deftName" where the other constructor takes a
      // caller-supplied name.
      Set("deftName", aBorderColor, aInnerColor, aFont, aTextColor, aText, aClientHeight, aClientWidth);
    }

    //----------------------------------------------
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="aName"></param>
    /// <param name="aBorderColor"></param> 
    /// <param name="aInnerColor"></param> 
    /// <param name="aFont"></param> 
    /// <param name="aTextColor"></param> 
    /// <param name="aClientHeight"></param> 
    /// <param name="aClientWidth"></param> 
    public StatusBar(String aName, Texture2D aBorderColor, Texture2D aInnerColor
                      , SpriteFont aFont, Color aTextColor, string aText
                      , int aClientHeight, int aClientWidth)
    {
      Set(aName, aBorderColor, aInnerColor, aFont, aTextColor, aText,  aClientHeight, aClientWidth);
    }

    //----------------------------------------------

    public StatusBar(StatusBar aBar)
    {
      Set(aBar);
    }

    //----------------------------------------------
    /// <summary>
    /// Calculate the boarder for the status bar
    /// </summary>
    /// <param name="aClientHeight"></param>
    /// <param name="aClientWidth"></param>
    private void CalcBorderBox(int aClientHeight, int aClientWidth)
    {
      // Without a font there is no line height to measure, so the strip falls back to the same
      // default box that Reset uses.
      if (mFont == null)
      {
        logger.Info("CalcBorderBox: Font is null, using tiny box");
        mScreenArea = new Rectangle(10, 10, 300, 50);
        return;
      }
      // Only the height is used, and "File" serves as a sample line. For example, with a measured
      // height of 20 on a client 800 wide and 600 high, the strip becomes (0, 570, 800, 30): 10
      // pixels taller than the text and flush with the bottom edge.
      Vector2 strLen = mFont.MeasureString("File");
      mScreenArea = new Rectangle(0, aClientHeight - (int)strLen.Y - 10, aClientWidth, (int)strLen.Y + 10);      
    }

    //----------------------------------------------
    public void Reset()
    {
      // These defaults match the fallback box in CalcBorderBox.
      Set("", new Rectangle(10, 10, 300, 50));
      mBorderColor = null;
      mInnerColor = null;
      mFont = null;
      mTextColor = Color.Black;
      mText = "";
      mTextLoc = Vector2.Zero;
    }

    //----------------------------------------------
    public void Set(StatusBar from)
    {
      // The textures and font are reference types, so the copy points at the same objects as the
      // source.
      Set(from.mName, from.mScreenArea);
      mBorderColor = from.mBorderColor;
      mInnerColor = from.mInnerColor;
      mFont = from.mFont;
      mTextColor = from.mTextColor;
      mText = from.mText;
      mTextLoc = from.mTextLoc;
    }

    //----------------------------------------------
    public void Set(String aName, Texture2D aBorderColor, Texture2D aInnerColor
                      , SpriteFont aFont, Color aTextColor, string aText
                      , int aClientHeight, int aClientWidth)
    {
      // Reset runs first so that mTextLoc goes back to zero. Until SetText is called, the text
      // therefore draws at the origin and not inside the strip.
      Reset();
      // The empty rectangle is only a placeholder, because CalcBorderBox replaces mScreenArea
      // below.
      Set(aName, new Rectangle());
      mBorderColor = aBorderColor;
      mInnerColor = aInnerColor;
      mFont = aFont;
      mTextColor = aTextColor;
      mText = aText;
      // Sizing runs last because it reads mFont, which is assigned just above.
      CalcBorderBox(aClientHeight, aClientWidth);
    }

    //----------------------------------------------
    public void SetText(string aText, Color aColor)
    {
      // The colour is updated even when the text is cleared. Empty text keeps the previous
      // mTextLoc.
      mTextColor = aColor;
      if (aText == null || aText.Length < 1)
      {
        mText = "";
        return;
      }

      // This needs mFont and a sized mScreenArea. For example, if the strip is (0, 570, 800, 30)
      // and the text measures 200 wide, xoffset is (800 - 200) / 2 = 300, so the text is placed at
      // (300, 577).
      Vector2 strLen = mFont.MeasureString(aText);
      int xoffset = (int)((mScreenArea.Width - strLen.X) / 2);
      // The fixed offset of 7 places the text a little below the strip's top edge, inside the
      // 2-pixel border.
      mTextLoc = new Vector2(mScreenArea.X + xoffset, mScreenArea.Y + 7);
      mText = aText;
    }

    //----------------------------------------------
    /// <summary>
    /// To String
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Textures are reported only as set or null, so they are never converted to text.
      string tS = "(null)";
      if (mBorderColor != null) tS = "(set)";
      string iS = "(null)";
      if (mInnerColor != null) iS = "(set)";

      string s = "StatusBar: mBorderColor=" + tS 
                        + ", mInnerColor=" + iS
                        + ", mFont=" + mFont
                        + ", mTextColor=" + mTextColor
                        + ", Text='" + mText + "'\r\n";
      return s;
    }

    //-----------------------------------------------------------
    public void Logit(LogLevel lvl, string indent, string hdr = "")
    {
      string tS = "(null)";
      if (mBorderColor != null) tS = "(set)";
      string iS = "(null)";
      if (mInnerColor != null) iS = "(set)";
      // This writes two log lines, and only the second one includes ScreenArea.
      logger.Log(lvl, indent + hdr + " StatusBar: BorderColor=" + tS
        + ", InnerColor=" + iS
        + ", Font=" + mFont
        + ", TextColor=" + mTextColor);

      logger.Log(lvl, indent + "  ScreenArea=" + mScreenArea
        + ", Text='" + mText + "'");

      
    }

    //-----------------------------------------------------------
    public void LogitL(LogLevel lvl, string indent, string hdr = "")
    {
      // This is a shorter single-line form that leaves out the font, the inner texture and the
      // area.
      string tS = "(null)";
      if (mBorderColor != null) tS = "(set)";
      logger.Log(lvl, indent + hdr + " StatusBar: BorderColor=" + tS
        + ", TextColor=" + mTextColor
        + ", Text='" + mText + "'");
    }

    //----------------------------------------------
    public void Draw(GameTime gameTime, SpriteBatch aSpriteBatch)
    {
      // The screen rectangle also serves as the source rectangle, so the texture is sampled at the
      // same pixel coordinates as the screen. A white tint keeps the texture's own colours.
      aSpriteBatch.Draw(mBorderColor, mScreenArea, mScreenArea, Color.White);
      // The inset of 2 on each side leaves a 2-pixel band of the border texture visible around the
      // inner fill.
      Rectangle binner = new Rectangle(mScreenArea.X + 2, mScreenArea.Y + 2, mScreenArea.Width - 4, mScreenArea.Height - 4);
      aSpriteBatch.Draw(mInnerColor, binner, binner, Color.White );
      // Text is drawn only when it is non-empty, after both fills, so it sits on top of them.
      if (mText.Length > 0)
      {
        aSpriteBatch.DrawString(mFont, mText, mTextLoc, mTextColor);
      }
    }

    //-----------------------------------------------------------
    public override string GetDerivedType()
    {
      return StatusBar.CLASS_NAME;
    }
  } // end class StatusBar 
}// namespace MidaRo.BribeVan
