using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using NLog;

namespace MidaRo.BribeVan
{
  /**
   <summary>
   This class is used by SuperSurface to setup it's "MainMenu", and as extended, one for each SubPanel.
   DropMenuBar is really a header that has a list of DropMenuList headers, each of which has
   a list of selectable DropMenuItem's.
   DropMenuBar extends SurfaceItem to get a screen area, which this class fills out.
   In XNA, use one of these objects as the interface to drawing and mouse options for each panel that has a dropmenu.
   DropMenuBar has functions to manage the mouse that are called when your program is ready
   to check the mouse against the area this object is dealing with.
   There are "Process" functions in DropMenuItem and DropMenuList, those are called from this object.
   DropMenuBar can be initialized by calling the Set() functions, direct setting of variables, or 
   with a XML file containing a serialized version of this class.  There are
   functions for both reading and making this file.
   </summary>
  */
  [Serializable]
  public class DropMenuBar : SurfaceItem
  {
    #region class data

    /**
     <summary>
     Constant used to indicate "no area".
     Used to tell which element of a drop menu the mouse is over.
     </summary>
    */
    public const int INVALID = -1;
    /**
     <summary>
     Constant used to indicate the "header" element of a drop menu.
     Used to tell which element of a drop menu the mouse is over.
     </summary>
    */
    public const int HEADER = -2;
    /**
     <summary>
     Static string for NLog, set to the name of this class.
     </summary>
    */
    public static string CLASS_NAME = typeof( DropMenuBar ).Name;

    #endregion class data

    #region instance variables

    /**
     <summary>
     The constructor sets this either by calling Set()
     to copy one already set
     or by calling Reset() and settting it with a member.
     </summary>
    */
    private Texture2D mBorderColor;
    /**
     <summary>
     The constructor sets this either by calling Set()
     to copy one already set
     or by calling Reset() and settting it with a member.
     </summary>
    */
    private Texture2D mInnerColor;
    /**
     <summary>
     The constructor sets this either by calling Set()
     to copy one already set
     or by calling Reset() and settting it with a member.
     </summary>
    */
    private SpriteFont mFont;
    /**
     <summary>
     The constructor sets this either by calling Set()
     to copy one already set
     or by calling Reset() and settting it with a member.
     </summary>
    */
    private Color mTextColor;
    /**
     <summary>
     The list of menu items and drop list items.
     </summary>
    */
    private List<DropMenuList> mTheList;

    #endregion instance variables

    #region accessors

    /**
     <summary>
     Returns the "BorderColor" Texture
     </summary>
    */
    [XmlIgnore]
    public Texture2D BorderColor
    {
      get { return mBorderColor; }
      set { mBorderColor = value; }
    }
    /**
     <summary>
     Returns the "InnerColor" Texture
     </summary>
    */
    [XmlIgnore]
    public Texture2D InnerColor
    {
      get { return mInnerColor; }
      set { mInnerColor = value; }
    }
    /**
     <summary>
     Returns the Font
     </summary>
    */
    [XmlIgnore]
    public SpriteFont FontValue
    {
      get { return mFont; }
      set { mFont = value; }
    }
    /**
     <summary>
     Returns the "TextColor"
     </summary>
    */
    public Color TextColor
    {
      get { return mTextColor; }
      set { mTextColor = value; }
    }
    /**
     <summary>
     Returns the List.
     </summary>
    */
    public List<DropMenuList> TheList
    {
      get { return mTheList; }
      set { mTheList = value; }
    }

    #endregion accessors

    #region constructors

    /**
     <summary>
     This constructor sets defaults.  The screen area is set to "10,10,300,50" just for a non-zero area.
     Name is set to an empty string.
     </summary>
    */
    public DropMenuBar()
    {
      Reset();
    }
    /**
     <summary>
     This constructor initializes the object with a name "deftMenu" and an area calculated from the font and client width.
     </summary>
    */
    public DropMenuBar( Texture2D aBorderColor, Texture2D aInnerColor, SpriteFont aFont, Color aTextColor, int aClientWidth )
    {
      Set( "deftMenu", aBorderColor, aInnerColor, aFont, aTextColor, aClientWidth );
    }
    /**
     <summary>
     This constructor initializes the object with a name from the arguments and an area calculated from the font and client width.
     </summary>
    */
    public DropMenuBar( String aName, Texture2D aBorderColor, Texture2D aInnerColor, SpriteFont aFont, Color aTextColor, int aClientWidth )
    {
      Set( aName, aBorderColor, aInnerColor, aFont, aTextColor, aClientWidth );
    }
    /**
     <summary>
     This constructor sets this object to be the same as the argument.
     </summary>
    */
    public DropMenuBar( DropMenuBar aBar )
    {
      Set( aBar );
    }

    /**
     <summary>
     This function "sets" the screen area based on the text area in the font.
     </summary>
    */
    private void CalcBorderBox( int aClientWidth )
    {
      if( mFont == null )
      {
        logger.Warn( CLASS_NAME + ".CalcBorderBox: Font is null, using tiny box" );
        // Without a font the bar gets the same fallback area that Reset gives, so it still has a
        // non-zero size.
        mScreenArea = new Rectangle( 10, 10, 300, 50 );
        return;
      }
      Vector2 sizeV = mFont.MeasureString( "File" );
      // The height is the font's line height for a sample word plus 10 pixels of padding. For a
      // line height of 18 the bar is 28 pixels tall, fills the client width, and sits at the
      // origin.
      mScreenArea = new Rectangle( 0, 0, aClientWidth, ( (int)sizeV.Y + 10 ) );
    }

    #endregion constructors

    #region setters

    /**
     <summary>
     This function sets all variables to a "default" state.
     </summary>
    */
    public void Reset()
    {
      Set( "", new Rectangle( 10, 10, 300, 50 ) );
      mBorderColor = null;
      mInnerColor = null;
      mFont = null;
      mTextColor = Color.Black;
      mTheList = new List<DropMenuList>();
    }
    /**
     <summary>
     This function sets all variables to the object+ in the argument.
     </summary>
    */
    public void Set( DropMenuBar from )
    {
      // from must not be null and must have a non-null list, or this throws.
      Set( from.mName, from.mScreenArea );
      mBorderColor = from.mBorderColor;
      mInnerColor = from.mInnerColor;
      mFont = from.mFont;
      mTextColor = from.mTextColor;
      // deep copy
      mTheList = new List<DropMenuList>();
      for( int i = 0; i < from.mTheList.Count; ++i )
      {
        mTheList.Add( new DropMenuList( from.mTheList[i] ) );
      }
    }
    /**
     <summary>
     This function sets the variables to values in the arguments.
     </summary>
    */
    private void Set( String aName, Texture2D aBorderColor, Texture2D aInnerColor, SpriteFont aFont, Color aTextColor, int aClientWidth )
    {
      // Reset runs first so that the list is always a new empty list and every field starts from
      // its default before the arguments are applied.
      Reset();
      // The area is set to an empty rectangle here only until CalcBorderBox replaces it below.
      base.Set( aName, new Rectangle() );
      mBorderColor = aBorderColor;
      mInnerColor = aInnerColor;
      mFont = aFont;
      mTextColor = aTextColor;
      CalcBorderBox( aClientWidth );
    }

    #endregion setters

    #region list functions

    /**
     <summary>
     This function adds the argument as a new column of this drop menu bar.
     </summary>
    */
    public void AddItem( DropMenuList item )
    {
      mTheList.Add( item );
    }
    /**
     <summary>
     This function returns the number of elements in the list.
     </summary>
    */
    public int GetCount()
    {
      return mTheList.Count;
    }
    /**
     <summary>
     This function returns the "idx" column of this drop menu bar.
     </summary>
    */
    public DropMenuList GetItem( int idx )
    {
      // Out of range indexes give null rather than throwing, so callers must check the result.
      if( idx < 0 || idx >= mTheList.Count )
      {
        return null;
      }
      return mTheList[idx];
    }
    /**
     <summary>
     This function returns true if it can remove the item at the argument index.
     </summary>
    */
    public bool RemoveAt( int aIdx )
    {
      if( aIdx < 0 || aIdx >= mTheList.Count )
      {
        return false;
      }
      mTheList.RemoveAt( aIdx );
      return true;
    }
    /**
     <summary>
     This function returns the index that matches the name in the argument,
     -1 if not found.
     </summary>
    */
    public int FindHeader( String aHeader )
    {
      for( int idx = 0; idx < mTheList.Count; idx++ )
      {
        DropMenuList dml = mTheList[idx];
        // Headers are matched by exact, case-sensitive Desc. The first match is returned, so
        // duplicate header names after the first are never found.
        if( dml.Header.Desc == aHeader )
        {
          return idx;
        }
      }
      return -1;
    }
    /**
     <summary>
     This function returns the DropMenuList that matches the name in the argument.
     </summary>
    */
    public DropMenuList GetHeader( String aHeader )
    {
      for( int idx = 0; idx < mTheList.Count; idx++ )
      {
        DropMenuList dml = mTheList[idx];
        if( dml.Header.Desc == aHeader )
        {
          return dml;
        }
      }
      return null;
    }

    #endregion list functions

    #region logging functions

    /**
     <summary>
     This function returns a string that has the contents of this object.
     </summary>
    */
    public override string ToString()
    {
      String tmBorderStr = "(null)";
      if( this.mBorderColor != null )
      {
        tmBorderStr = "(set)";
      }
      String tmInnerStr = "(null)";
      if( this.mInnerColor != null )
      {
        tmInnerStr = "(set)";
      }
      // The textures are shown only as set or null, because their own text adds nothing to the
      // dump.
      String s = "DropMenuBar: mBorderColor=" + tmBorderStr + ", mInnerColor=" + tmInnerStr + ", mFont=" + this.mFont + ", mTextColor=" + this.mTextColor + "\r\n";
      s += "item count=" + this.mTheList.Count() + "\r\n";
      for( int idx = 0; idx < this.mTheList.Count(); idx++ )
      {
        s += ( "[" + idx + "]:" + this.mTheList[idx].ToString() + "\r\n" );
      }
      s += "End of DropMenuBar";
      return s;
    }
    /**
     <summary>
     This function just dumps the state of this object with the arguments indent and log level.
     </summary>
    */
    public void Logit( String indent, String hdr, LogLevel lvl )
    {
      String tmBorderStr = "(null)";
      if( this.mBorderColor != null )
      {
        tmBorderStr = "(set)";
      }
      String tmInnerStr = "(null)";
      if( this.mInnerColor != null )
      {
        tmInnerStr = "(set)";
      }
      logger.Log( lvl, indent + hdr + " DropMenuBar: BorderColor=" + tmBorderStr + ", InnerColor=" + tmInnerStr + ", Font=" + this.mFont + ", TextColor=" + this.mTextColor );
      logger.Log( lvl, indent + "  ScreenArea=" + this.mScreenArea + ", item count=" + this.mTheList.Count() + ":" );
      for( int idx = 0; idx < this.mTheList.Count(); idx++ )
      {
        this.mTheList[idx].Logit( indent + "    ", "[" + idx + "]:", lvl );
      }
      logger.Log( lvl, indent + "  End of DropMenuBar\r\n" );
    }
    /**
     <summary>
     This function just dumps the state of this object with the arguments indent and log level.
     This version does NOT go inside the lists to dump those.
     </summary>
    */
    public void LogitL( String indent, String hdr, LogLevel lvl )
    {
      String tmBorderStr = "(null)";
      if( this.mBorderColor != null )
      {
        tmBorderStr = "(set)";
      }
      // The inner texture and the font are left out of this shorter dump on purpose.
      logger.Log( lvl, indent + hdr + " DropMenuBar: BorderColor=" + tmBorderStr + ", TextColor=" + this.mTextColor + ", item count=" + this.mTheList.Count() + ":" );
      for( int idx = 0; idx < this.mTheList.Count(); idx++ )
      {
        this.mTheList[idx].LogitL( indent + "  ", "[" + idx + "]:", lvl );
      }
      logger.Log( lvl, indent + "End of DropMenuBar\r\n" );
    }

    #endregion logging functions

    #region file functions

    /**
     <summary>
     This function returns an xml string for this object.
     For this to work, this class and all containerd classes have to use the [Serializable] declaration.
     </summary>
    */
    public string ToXML()
    {
      try
      {
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer( typeof( DropMenuBar ) );
        XmlTextWriter xmlTextWriter = new XmlTextWriter( memoryStream, Encoding.UTF8 );
        xmlTextWriter.Formatting = Formatting.Indented;
        xmlTextWriter.Indentation = 2;
        xs.Serialize( xmlTextWriter, this );
        // Serialize only wrote into memoryStream, so reading it back through the writer's
        // BaseStream yields the same buffer; ToArray copies the whole written length, not just the
        // buffer's capacity.
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        // The writer was given Encoding.UTF8, so the bytes may start with a UTF-8 byte order mark,
        // and decoding here can keep it as a leading character in the returned string.
        String XmlSizedString = DropMenuBar.UTF8ByteArrayToString( memoryStream.ToArray() );
        return XmlSizedString;
      }
      catch( System.Exception ex )
      {
        logger.Error( CLASS_NAME + ".ToXML: Exception '" + ex + "'" );
        throw new Exception( CLASS_NAME + "_ToXML", ex );
      }
    }
    /**
     <summary>
     This function converts an array of ascii to one big string.
     </summary>
    */
    private static String UTF8ByteArrayToString( Byte[] characters )
    {
      UTF8Encoding encoding = new UTF8Encoding();
      String constructedString = encoding.GetString( characters );
      return ( constructedString );
    }
    /**
     <summary>
     This function returns an object based on the xml string in the argument.
     For this to work, this class and all contained classes have to use the [Serializable] declaration.
     </summary>
    */
    public DropMenuBar FromXML( string xml )
    {
      DropMenuBar dmb = null;
      // A null or empty string is not an error here: no deserialization is tried and null is
      // returned to the caller.
      if( ( xml != null ) && ( xml.Length > 0 ) )
      {
        try
        {
          XmlSerializer xs = new XmlSerializer( typeof( DropMenuBar ) );
          XmlReaderSettings settings = new XmlReaderSettings();
          // DTDs are refused and no resolver is set, so the XML text is parsed on its own and no
          // document type definition or outside resource is loaded while reading it.
          settings.DtdProcessing = DtdProcessing.Prohibit;
          settings.XmlResolver = null;
          dmb = (DropMenuBar)xs.Deserialize( XmlReader.Create( new StringReader( xml ), settings ) );
        }
        catch( System.Exception ex )
        {
          logger.Error( CLASS_NAME + ".FromXML: Got exception '" + ex + "'" );
          throw new Exception( CLASS_NAME + "_FromXML", ex );
        }
      }
      return dmb;
    }
    /**
     <summary>
     This function writes an XML representation of this file to a file named in the argument.
     </summary>
    */
    public bool WriteFile( string fileName )
    {
      try
      {
        String xmlStr = ToXML();
        using StreamWriter sw = new StreamWriter( fileName );
        sw.Write( xmlStr );
        sw.Close();
      }
      catch( Exception e )
      {
        logger.Error( CLASS_NAME + ".WriteFile: Got exception '" + e + "'" );
        return false;
      }
      return true;
    }
    /**
     <summary>
     This function sets this object to contain what is read with XML from a file named in the argument.
     </summary>
    */
    public bool ReadFile( string fileName )
    {
      try
      {
        // The reader and writer in these two file functions are closed only on the success path;
        // when an exception is thrown they are left for the garbage collector.
        StreamReader sr = new StreamReader( fileName );
        String xmlStr = sr.ReadToEnd();
        sr.Close();
        // If the file holds only an empty string, FromXML returns null and Set(null) throws on the
        // first field access; the catch below turns that into a false return.
        this.Set( FromXML( xmlStr ) );
      }
      catch( Exception e )
      {
        logger.Error( CLASS_NAME + ".ReadFile: Got exception '" + e + "'" );
        return false;
      }
      return true;
    }

    #endregion file functions

    #region operational functions

    /**
     <summary>
     This function should only be used by the builder of the object.
     It goes through each of the MenuBar header elements and propagates the mScreenArea, Font, Color and Texture values
     from the MenuBar to each MenuBar Header object.
     This only helps if the values were not set when the object was read in through a file or copied by calling "set".
     </summary>
    */
    public void Propagate()
    {
      // Headers are placed left to right from X = 0 relative to the bar; the bar's own screen area
      // is passed separately to each list.
      Vector2 currPos = new Vector2( 0.0f, 0.0f );
      for( int idx = 0; idx < mTheList.Count(); ++idx )
      {
        DropMenuList dml = mTheList[idx];
        // Each list must size its header before the next loop step reads Header.Rect.Width, so the
        // order of these two statements matters. With header widths 40 and 55, the lists start at
        // X = 0, 40 and 95.
        dml.Propagate( mScreenArea, currPos, mFont, mTextColor, mBorderColor, mInnerColor );
        // increment the X part of the current position by the width of the header.
        currPos.X = currPos.X + dml.Header.Rect.Width;
      }
    }
    /**
     <summary>
     This function returns the X,Y point that the mouse is pointing to in the argument.
     It will also return INVALID (-1) if the mouse is not in this "MenuBar" at all.
     </summary>
    */
    public void GetMouseArea( MouseState aMouseState, out int newX, out int newY )
    {
      for( int dbIdx = 0; dbIdx < mTheList.Count; ++dbIdx )
      {
        DropMenuList dml = mTheList[dbIdx];
        // The first list that reports any area under the mouse wins; later lists are not asked, so
        // overlapping lists resolve to the lower index.
        dml.GetMouseArea( aMouseState, out newY );
        // newY can be HEADER (-2) as well as an item index; only INVALID means this list is not
        // under the mouse.
        if( newY != INVALID )
        {
          newX = dbIdx;
          return;
        }
      }
      // if neither matches, we should be at "invalid" areas
      newX = INVALID;
      newY = INVALID;
    }
    /**
     <summary>
     This function sets all of the elements in the list to be not active.
     </summary>
    */
    public void ClearExisting( int aCurrentX, int aCurrentY )
    {
      // A HEADER column or an INVALID row means no drop list item is selected, so there is nothing
      // to clear. Any other aCurrentX is used as an index without a range check and must be a
      // valid index into the list.
      if( ( aCurrentX == INVALID ) || ( aCurrentX == HEADER ) || ( aCurrentY == INVALID ) )
      {
        return;
      }
      DropMenuList droppedListEntry = mTheList[aCurrentX];
      droppedListEntry.ClearExisting( aCurrentY );
    }
    /**
     <summary>
     This function clears all of the items in any drop list that might be open.
     </summary>
    */
    public void ClearAllExisting()
    {
      for( int idx = 0; idx < mTheList.Count; ++idx )
      {
        DropMenuList droppedListEntry = mTheList[idx];
        // INVALID is passed as the row so that each list clears every item, not one chosen row.
        droppedListEntry.ClearExisting( INVALID );
      }
    }
    /**
     <summary>
     This function gets called after ClearExisting, if determined that at least one of the feature
     items has been selected with the mouse.
     It passes the item position to the drop list under the mouse, so that when you draw the menubar,
     the current selection will be "shown".
     </summary>
    */
    public void NewMouseLoc( int aCurrentX, int aCurrentY )
    {
      // This uses the same guard as ClearExisting; aCurrentX must come from GetMouseArea so that
      // it is a valid column index.
      if( ( aCurrentX == INVALID ) || ( aCurrentX == HEADER ) || ( aCurrentY == INVALID ) )
      {
        return;
      }
      DropMenuList droppedListEntry = mTheList[aCurrentX];
      droppedListEntry.NewMouseLoc( aCurrentY );
    }
    /**
     <summary>
     This function draws what this object knows about.
     </summary>
    */
    public void Draw( GameTime gameTime, SpriteBatch aSpriteBatch )
    {
      // The screen area is also used as the source rectangle, so the border texture must be at
      // least as large as the area it is drawn to.
      aSpriteBatch.Draw( mBorderColor, mScreenArea, mScreenArea, Color.White );
      // The inner fill is inset by 2 pixels on every side, so the border texture shows as a 2
      // pixel frame. For a 300 by 50 area the inner rectangle is 296 by 46.
      Rectangle innerRect = new Rectangle( mScreenArea.X + 2, mScreenArea.Y + 2, mScreenArea.Width - 4, mScreenArea.Height - 4 );
      aSpriteBatch.Draw( mInnerColor, innerRect, innerRect, Color.White );
      for( int idx = 0; idx < mTheList.Count; ++idx )
      {
        mTheList[idx].Draw( gameTime, aSpriteBatch );
      }
    }
    /**
     <summary>
     This function is called by a "Superxxx" object (SuperFrame, SuperSurface, etc.) to see if a command was issued.
     </summary>
    */
    public string GetCommand( int aDropIdx, int aItemIdx )
    {
      logger.Debug( CLASS_NAME + ".GetCommand:1: aDropIdx=" + aDropIdx + ", aItemIdx=" + aItemIdx );
      // HEADER is only refused for the column index; as the item index it means the header's own
      // command.
      if( ( aDropIdx == INVALID ) || ( aDropIdx == HEADER ) || ( aItemIdx == INVALID ) )
      {
        logger.Error( CLASS_NAME + ".GetCommand: invalid idx!" );
        return null;
      }
      if( mTheList == null )
      {
        logger.Error( CLASS_NAME + ".GetCommand: mTheList is null!" );
        return null;
      }
      // Indexes below -2 and indexes past the end end up here and give null without logging.
      if( ( aDropIdx < 0 ) || ( aDropIdx >= mTheList.Count ) )
      {
        return null;
      }
      DropMenuList droppedListEntry = mTheList[aDropIdx];
      if( aItemIdx == HEADER )
      {
        // A header with no command, or an empty one, gives null whether it is active or not.
        if( ( droppedListEntry.Header == null ) ||
          ( droppedListEntry.Header.Command == null ) || ( droppedListEntry.Header.Command.Length < 1 ) )
        {
          return null;
        }
        if( !droppedListEntry.Header.IsActive )
        {
          return null;
        }
        return droppedListEntry.Header.Command;
      }
      // Only the upper bound is checked here; an item index below -2 reaches GetItem unchanged.
      if( aItemIdx >= droppedListEntry.GetCount() )
      {
        logger.Error( CLASS_NAME + ".GetCommand: aItemIdx=" + aItemIdx + " out of range!" );
        return null;
      }
      DropMenuItem theItem = droppedListEntry.GetItem( aItemIdx );
      // An item with no command, or an empty one, is not a command source even when it is active.
      if( ( theItem.Command == null ) || ( theItem.Command.Length < 1 ) )
      {
        return null;
      }
      if( !theItem.IsActive )
      {
        return null;
      }
      return theItem.Command;
    }
    /**
     <summary>
     This function should be called before determining new named commands, "deactivates" all commands that have a name.
     </summary>
    */
    public void DeactivateNamedItems()
    {
      for( int i = 0; i < mTheList.Count; ++i )
      {
        mTheList[i].DeactivateNamedItems();
      }
    }
    /**
     <summary>
     This function "activates" or "deactivates" drop list items based on the setting of the argument.
     Returns true as soon as one drop list handled the command.
     </summary>
    */
    public Boolean MakeCommandActive( String aCommand, Boolean aActiveFlag )
    {
      for( int dbIdx = 0; dbIdx < mTheList.Count; ++dbIdx )
      {
        // Only the first list that reports it handled the command is changed; the same command in
        // later lists is not touched.
        if( mTheList[dbIdx].MakeCommandActive( aCommand, aActiveFlag ) )
        {
          return true;
        }
      }
      return false;
    }
    /**
     <summary>
     This function returns a string that represents the derived type.
     </summary>
    */
    public override String GetDerivedType()
    {
      return DropMenuBar.CLASS_NAME;
    }

    #endregion operational functions
  }
}
