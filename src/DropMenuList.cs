/*
 * Holds one drop-down menu: a header item, a list of items below it, and the font, text color and
 * two fill textures used to draw them. Propagate hands the font and color to every item, stacks
 * the items under the bar and computes mListRect, the box Draw fills behind the expanded list.
 * Mouse handling runs in two steps. GetMouseArea maps the cursor to the header, an item index or
 * DropMenuBar.INVALID. ClearExisting and NewMouseLoc then collapse or expand the list and swap an
 * element's text color between mTextColor and green. ToXML, FromXML, WriteFile and ReadFile save
 * and load the header, text color, expanded flag and items as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using NLog;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MidaRo.BribeVan
{
    /// <summary>
    /// Class DropMenuList, to hold DropMenuItems for the menu bar.
    /// </summary>
    [SerializableAttribute()]
    public class DropMenuList
    {
      /// <summary>
      /// Full type name, used as the prefix of log messages.
      /// </summary>
      public static string CLASS_NAME = typeof(DropMenuList).ToString();
      private static Logger logger = LogManager.GetCurrentClassLogger();
     
      /// <summary>
      /// Textures drawn behind the expanded list: mBorderColor fills the whole list box and
      /// mInnerColor a box 2 pixels smaller on each side, so the border shows as a 2-pixel frame.
      /// Both are plain fields, not properties, so XML does not save them and a loaded list has
      /// them null until Propagate supplies them.
      /// </summary>
      private Texture2D       mBorderColor;
      private Texture2D       mInnerColor;
      /// <summary>
      /// Font handed to each item by Propagate; left out of XML through the XmlIgnore on FontValue.
      /// </summary>
      private SpriteFont      mFont;
      /// <summary>
      /// Normal text color; ClearExisting puts items back to it after the green mouse-over
      /// highlight.
      /// </summary>
      private Microsoft.Xna.Framework.Color mTextColor;

      private DropMenuItem mHeader;
      /// <summary>
      /// When true, Draw shows the list below the header and GetMouseArea tests the items;
      /// NewMouseLoc sets it and ClearExisting clears it.
      /// </summary>
      private bool mIsExpanded;
      /// <summary>
      /// mTheList  -- holds the DropMenuItems, mListRect -- Rectangle for mTheList
      /// </summary>
      private List<DropMenuItem> mTheList;
      /// <summary>
      /// After Propagate this spans from the first item's top to the last item's bottom; with no
      /// items it is zero-sized, which makes Draw skip the list.
      /// </summary>
      private Rectangle mListRect;

      //
      //------------------ Public properties ------------------
      //
      [XmlIgnore]
      public SpriteFont FontValue
      {
         get { return mFont; }
         set { mFont = value; }
      }

      public Microsoft.Xna.Framework.Color TextColor
      {
         get { return mTextColor; }
         set { mTextColor = value; }
      }

      public DropMenuItem Header
      {
         get { return mHeader; }
         set { mHeader = value; }
      }
      public bool IsExpanded
      {
         get { return mIsExpanded; }
         set { mIsExpanded = value; }
      }

      public System.Collections.Generic.List<DropMenuItem> TheList
      {
         get { return mTheList; }
         set { mTheList = value; }
      }

      /// <summary>
      /// XmlSerializer builds objects through this parameterless constructor when loading, so a
      /// loaded list starts from Reset's defaults with null font and textures.
      /// </summary>
      public DropMenuList()
      {
         Reset();
      }

      /// <summary>
      /// Stores a copy of the header rather than the caller's instance, so later changes to
      /// aHeaderItem don't reach this list; on null the header stays the blank one from Reset.
      /// </summary>
      public DropMenuList(DropMenuItem aHeaderItem, 
            SpriteFont aFont, Microsoft.Xna.Framework.Color aTextColor,
            Texture2D aBorderColor, Texture2D aInnerColor)
      {
         Reset();
         mFont = aFont;
         mTextColor = aTextColor;
         mBorderColor = aBorderColor;
         mInnerColor = aInnerColor;

         if (aHeaderItem != null)
            mHeader = new DropMenuItem(aHeaderItem);
         else
            logger.Info("DropMenuList(HeaderItem): null HeaderItem passed. Reset.");
      }

      /// <summary>
      /// Same as the full constructor but leaves font and textures null for Propagate to fill in.
      /// </summary>
      public DropMenuList(DropMenuItem aHeaderItem)
      {
         Reset();
         if (aHeaderItem != null)
            mHeader  = new DropMenuItem(aHeaderItem);
         else
            logger.Warn("DropMenuList(HeaderItem): null HeaderItem passed. Reset.");
      }

      /// <summary>
      /// Set does not copy mListRect, and this constructor does not call Reset, so the copy keeps a
      /// zero rectangle until Propagate runs.
      /// </summary>
      public DropMenuList(DropMenuList aList)
      {
         if (aList != null)
            Set( aList );
         else
            Reset();
      }

      /// <summary>
      /// Returns every field to its empty state: no font or textures, black text, a fresh empty
      /// list, a blank header, collapsed.
      /// </summary>
      public void Reset()
      {
         mBorderColor = null;
         mInnerColor = null;
         mFont = null;
         mTextColor = Microsoft.Xna.Framework.Color.Black;

         mTheList = new List<DropMenuItem>();
         mHeader = new DropMenuItem();
         mListRect = Rectangle.Empty;
         mIsExpanded      = false;
      }
      /// <summary>
      /// Deep-copies another list, building new DropMenuItem instances for the header and each
      /// entry so the two lists share no items. With null, only the list and header are replaced;
      /// font, textures, color, expanded flag and mListRect keep their current values, which is
      /// what ReadFile gets when the file yields no menu.
      /// </summary>
      public void Set(DropMenuList from)
      {
         this.mTheList = new List<DropMenuItem>();
         if (from == null)
         {
            this.mHeader = new DropMenuItem();
         }
         else
         {
            this.mBorderColor = from.mBorderColor;
            this.mInnerColor = from.mInnerColor;
            this.mFont = from.mFont;
            this.mTextColor = from.mTextColor;
            this.mIsExpanded = from.mIsExpanded;

            for (int i = 0; i < from.mTheList.Count; i++ )
               this.mTheList.Add( new DropMenuItem( from.mTheList[i] ));

            if (from.mHeader != null)
               this.mHeader = new DropMenuItem(from.mHeader);
            else
               this.mHeader = new DropMenuItem();
         }
      }
      /// <summary>
      /// Adds the caller's instance itself, not a copy, and does not lay it out; the item has no
      /// position or width until Propagate runs again.
      /// </summary>
      public void AddItem(DropMenuItem item)
      {
         this.mTheList.Add(item);
      }
      /// <summary>
      /// Returns -1, not 0, when the list field is null, so callers can tell a missing list from an
      /// empty one.
      /// </summary>
      public int GetCount()
      {
         if (this.mTheList == null)
            return -1;
		 return this.mTheList.Count;
      }
      /// <summary>
      /// Returns the stored item itself, so changes to it change the menu; gives null for an index
      /// out of range instead of throwing.
      /// </summary>
      public DropMenuItem GetItem(int idx)
      {
         if (this.mTheList == null) 
            return null;
         if (idx < 0 || idx >= this.mTheList.Count)
            return null;
         return this.mTheList[idx];
      }
      /// <summary>
      /// Returns false rather than throwing for a bad index. Indexes of later items shift down by
      /// one, and mListRect keeps its old size until Propagate runs.
      /// </summary>
      public bool RemoveAt(int aIdx)
      {
         if (this.mTheList == null)
            return false;

         if (aIdx < 0 || aIdx >= this.mTheList.Count)
            return false;

         this.mTheList.RemoveAt(aIdx);
         return true;
      }

      /// <summary>
      /// Find the index of the drop menu item with the desc == aDropMenuDesc
      /// </summary>
      /// <param name="aDropMenuDesc">The "desc" to be found</param>
      /// <returns>Index of DropMenuItem with the given "desc", -1 if not found</returns>
      public int FindDropMenuDesc(string aDropMenuDesc)
      {
         if (aDropMenuDesc == null || this.mTheList == null) 
            return -1;

         for (int i = 0; i < this.mTheList.Count; i++)
         {
            DropMenuItem item = this.mTheList[i];
            if (item.Desc == aDropMenuDesc)
               return i;
         }
         return -1;
      }
      /// <summary>
      /// Get the reference to the drop menu item with the desc 
      /// </summary>
      /// <param name="aDropMenuDesc">The "desc" to be found</param>
      /// <returns>Reference to DropMenuItem with the given "desc", null if not found</returns>
      public DropMenuItem GetDropMenuDesc(string aDropMenuDesc)
      {
         if (aDropMenuDesc == null || this.mTheList == null) 
            return null;

         for (int i = 0; i < this.mTheList.Count; i++)
         {
            DropMenuItem item = this.mTheList[i];
            if (item.Desc == aDropMenuDesc)
               return item;
         }
         return null;
      }
      /// <summary>
      /// Only items with a non-empty Command are marked inactive; items with an empty command keep
      /// their state, and the header is not touched.
      /// </summary>
      public void DeactivateNamedItems()
      {
         for (int i = 0; i < this.mTheList.Count; i++)
         {
            DropMenuItem item = this.mTheList[i];
            if (item.Command.Length > 0)
               item.IsActive = false;
         }
      }

      /// <summary>
      /// Builds a multi-line text dump separated by CRLF, with one line per item prefixed by its
      /// index, e.g. "[0]:".
      /// </summary>
      public override String ToString()
      {
         String sHeader = "(null)";
         if (mHeader != null)
            sHeader = mHeader.ToString();
         String sFont = "(null)";
         if (mFont != null)
            sFont = mFont.ToString();
         String sCount = "(null)";
         if (mTheList != null)
         {
           int ct = this.mTheList.Count;
           sCount = ct.ToString();
         }
         String rslt = "DropMenuList Header='" + sHeader + "'\r\n";
         rslt += "Font=" + sFont + ", TextColor=" + mTextColor + ", item count=" + sCount + "\r\n";
         if (mTheList != null)
         {
            for (int i = 0; i < this.mTheList.Count(); i++)
            {
               rslt += "[" + i +"]:" + mTheList[i].ToString() + "\r\n";
            }
         }
         rslt += "End of DropMenuList";
         return rslt;
      }

      /// <summary>
      /// Logs at the caller's level, adding texture sizes as (width,height), the expanded flag and
      /// the list rectangle, then each item through its own Logit, indented four more spaces. The
      /// font shows only as "(set)" or "(null)".
      /// </summary>
      public void Logit(String indent, String hdr, NLog.LogLevel lvl)
      {
         String sHeader = "(null)";
         if (mHeader != null)
            sHeader = mHeader.ToString();
         String sFont = "(null)";
         if (mFont != null)
            sFont = "(set)";
         String sCount = "(null)";
         if (mTheList != null)
         {
            int ct = this.mTheList.Count;
            sCount = ct.ToString();
         }
         String sBorderCol = "(null)";
         if (mBorderColor != null)
            sBorderCol = "(" + mBorderColor.Width + "," + mBorderColor.Height + ")";
         String sInnerCol = "(null)";
         if (mInnerColor != null)
            sInnerCol = "(" + mInnerColor.Width + "," + mInnerColor.Height + ")";

         logger.Log(lvl, indent + hdr + " DropMenuList: Header='" + sHeader + "'");
         logger.Log(lvl, indent + "  Font=" + sFont + ", Border=" + sBorderCol + ", Inner=" + sInnerCol + ", TextColor=" + mTextColor);
         logger.Log(lvl, indent + "  IsExpanded=" + mIsExpanded + ", ListRect=" + mListRect + ", item count=" + sCount + ":");
         if (mTheList != null)
         {
            for (int i = 0; i < this.mTheList.Count(); i++)
            {
               mTheList[i].Logit(indent + "    ", "[" + i +"]:", lvl );
            }
         }
         logger.Log(lvl, indent + "  End of DropMenuList\r\n");
      }

      /// <summary>
      /// Shorter log form: header, font text, color and count, then each item's LogitL; no
      /// textures, expanded flag or rectangle.
      /// </summary>
      public void LogitL(String indent, String hdr, NLog.LogLevel lvl)
      {
         String sHeader = "(null)";
         if (mHeader != null)
            sHeader = mHeader.ToString();
         String sFont = "(null)";
         if (mFont != null)
            sFont = mFont.ToString();
         String sCount = "(null)";
         if (mTheList != null)
         {
            int ct = this.mTheList.Count;
            sCount = ct.ToString();
         }

         logger.Log(lvl, indent + hdr + " DropMenuList: Header='" + sHeader + "'");
         logger.Log(lvl, indent + "  Font=" + sFont + ", TextColor=" + mTextColor + ", item count=" + sCount + ":");
         if (mTheList != null)
         {
            for (int i = 0; i < this.mTheList.Count(); i++)
            {
               mTheList[i].LogitL(indent + "    ", "[" + i + "]:", lvl);
            }
         }
         logger.Log(lvl, indent + "  End of DropMenuList\r\n");
      }

      /// <summary>
      /// XmlSerializer writes the public read/write members that lack XmlIgnore, here TextColor,
      /// Header, IsExpanded and TheList, as UTF-8 indented by two spaces. Textures and mListRect
      /// are private fields, so they are not written. Any failure is logged and rethrown wrapped in
      /// an Exception with the message DropMenuList_ToXML.
      /// </summary>
      public string ToXML()
      {
         try
         {
            MemoryStream stream = new MemoryStream();
            XmlSerializer serializer = new XmlSerializer(typeof(DropMenuList));

            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
            writer.Formatting = Formatting.Indented;
            writer.Indentation = 2;

            serializer.Serialize(writer, this);
            // The bytes are taken from the writer's underlying MemoryStream and decoded as UTF-8
            // into the returned string.
            stream = (MemoryStream)writer.BaseStream;

            String xmlString = UTF8ByteArrayToString(stream.ToArray());
            return xmlString;
         }
         catch (Exception e)
         {
            logger.Error("DropMenuList.ToXML: Exception '" + e + "'");
            throw new Exception("DropMenuList_ToXML", e);
         }
      }

      private static string UTF8ByteArrayToString(Byte[] characters)
      {
         UTF8Encoding encoding = new UTF8Encoding();
         string constructedString = encoding.GetString(characters);
         return (constructedString);
      }

      /// <summary>
      /// Does not use or change this instance. Returns a new list built through the parameterless
      /// constructor, or null when xml is null or empty. Parse errors are logged and rethrown as an
      /// Exception with the message DropMenuList_FromXML.
      /// </summary>
      public DropMenuList FromXML(String xml)
      {
         DropMenuList menu = null;
         if (xml != null && xml.Length > 0)
         {
            try
            {
               XmlSerializer serializer = new XmlSerializer(typeof(DropMenuList));
               menu = ((DropMenuList)(serializer.Deserialize(new StringReader(xml))));
            }
            catch (Exception e)
            {
               logger.Error("DropMenuList.FromXML: Got exception '" + e + "'");
               throw new Exception("DropMenuList_FromXML", e);
            }
         }
         return menu;
      }

      /// <summary>
      /// Writes the XML from ToXML to fileName, replacing any existing content. Returns false and
      /// logs instead of throwing, also when ToXML itself throws.
      /// </summary>
      public bool WriteFile( String fileName )
      {
         try
         {
            String str = this.ToXML();
            using StreamWriter sw = new StreamWriter(fileName);
            sw.Write(str);
            sw.Close();
         }
         catch (Exception e)
         {
            logger.Error(CLASS_NAME + ".WriteFile: Got exception '" + e + "'");
            return false;
         }
         return true;
      }

      /// <summary>
      /// Reads the whole file and deep-copies the parsed menu into this instance through Set. Font
      /// and textures come back null from the XML, so Propagate has to run again before drawing. On
      /// any read or parse error it logs and returns false before Set is reached, so this list is
      /// unchanged.
      /// </summary>
      public bool ReadFile( String fileName )
      {
         try
         {
            StreamReader sr = new StreamReader(fileName);
            String str = sr.ReadToEnd();
            sr.Close();

            this.Set(FromXML(str));
         }
         catch (Exception e)
         {
            logger.Error(CLASS_NAME + ".ReadFile: Got exception '" + e + "'");
            return false;
         }
         return true;
      }
      /// <summary>
      /// Lays out the menu below the bar in order. It stores the drawing resources, places the
      /// header in the bar and stacks the items. It then gives all items the widest item's width
      /// and finally computes mListRect around them.
      /// </summary>
      public void Propagate(Rectangle aBarBox, 
         Vector2 aStartPos, SpriteFont aFont, Microsoft.Xna.Framework.Color aTextColor, 
         Texture2D aBorderColor, Texture2D aInnerColor)
      {
         mFont = aFont;
         mTextColor = aTextColor;
         mBorderColor = aBorderColor;
         mInnerColor = aInnerColor;

         // Set up a control header
         if (mHeader != null)
            mHeader.PropagateHeader(aBarBox, aStartPos, aFont, aTextColor);
         else
            logger.Warn(CLASS_NAME + ".Propagate: mHeader is null!");

         if (this.mTheList == null)
         {
            this.mTheList = new List<DropMenuItem>();
            logger.Warn(CLASS_NAME + ".Propagate: mTheList is null, setting to empty list!");
         }
         
         if (this.mTheList.Count < 1)
            this.mListRect = Rectangle.Empty;

         int maxWidth = -1;

         // aStartPos is a Vector2 struct passed by value, so moving it here doesn't change the
         // caller's copy. Items start at the bar's height and each is passed a Y just below the
         // previous one: with a bar 30 high and items 20 and 24 high, they are given Y values 30
         // and 50.
         aStartPos.Y = aBarBox.Height;

         for (int i = 0; i < this.mTheList.Count; i++)
         {
            DropMenuItem item = this.mTheList[i];

            // Call DropMenuItem.PropagateItem to set Rect size, and Label location
            item.PropagateItem(aBarBox, aStartPos, aFont, aTextColor);

            aStartPos.Y += item.Rect.Height;
            if (item.Rect.Width > maxWidth)
               maxWidth = item.Rect.Width;
         }

         // A second pass is needed because the widest item is known only after all are measured;
         // each item then gets maxWidth, so the list shows as one column of equal width.
         for (int i = 0; i < this.mTheList.Count; i++)
         {
            DropMenuItem item = this.mTheList[i];
            item.SetWidth(maxWidth);
         }

         //-----------------------
         // Calc mListRect
         //-----------------------
         // Dimensions of where the expanded list begins
         if (this.mTheList != null && this.mTheList.Count > 0)
         {
            // x, y and w come from the first item after SetWidth, and the height runs down to the
            // bottom of the last item. In the example above, if each Rect.Y matches the Y passed
            // in, y is 30, botY is 50 + 24 = 74 and h is 44.
            int x = this.mTheList[0].Rect.X;
            int y = this.mTheList[0].Rect.Y;
            int w = this.mTheList[0].Rect.Width;
            int botY = this.mTheList[this.mTheList.Count - 1].Rect.Y
                          + this.mTheList[this.mTheList.Count - 1].Rect.Height;
            int h = botY - y;
            this.mListRect = new Rectangle(x, y, w, h);
         }
         else
            this.mListRect = new Rectangle(0, 0, 0, 0);
      }     // Propagate

      /// <summary>
      /// Sets IsActive on the header if its Command matches, otherwise on the first matching item,
      /// and returns true; returns false when nothing matches. Only one element changes per call,
      /// even if several share the command.
      /// </summary>
      public bool MakeCommandActive(String aCommand, bool aActiveFlag)
      {
         if (this.mHeader != null
               && this.mHeader.Command == aCommand)
         {
               this.mHeader.IsActive = aActiveFlag;
               return true;
         }
         if (this.mTheList != null)
         {
            for (int ii = 0; ii < this.mTheList.Count; ii++)
            {
               if (this.mTheList[ii].Command == aCommand)
               {
                  this.mTheList[ii].IsActive = aActiveFlag;
                  return true;
               }
            }
         }	
		 return false;
      }


      // Do hit detection on the mouse 
      // Returns coordinates - newY index into mTheList
      //    -1 is normal,  -2 is mHeader
      public void GetMouseArea(MouseState aMouseState, out int newY)
      {
         // The header is tested first, so it wins where it overlaps an item. Items are tested only
         // while the list is expanded, and the first item under the cursor is the one reported.
         if (this.mHeader.MouseInRect(aMouseState))
         {
            newY = DropMenuBar.HEADER;
            return ;
         }
         // Check items
         if (mIsExpanded)
         {
            for (int i = 0; i < this.mTheList.Count; i++)
            {
               if (this.mTheList[i].MouseInRect(aMouseState))
               {
                  newY = i;
                  return;
               }
            }
         }
         newY = DropMenuBar.INVALID;
         return ;
      }
		
      // Clear mouse overs for existing y
      public void ClearExisting( int aCurrentY)
      {
         this.mIsExpanded = false;  // Basically, hide the dropdown list
         // With DropMenuBar.INVALID every element goes back to mTextColor; with DropMenuBar.HEADER
         // only the header does. Any other value is used directly as an index into the list, so it
         // has to be a valid item index, such as one returned by GetMouseArea.
         if (aCurrentY == DropMenuBar.INVALID)
         {
            // If sitting on top of the normal area, clear mouseover on everyone
            if (this.mHeader != null)
               this.mHeader.TextColor = this.mTextColor;
            if (this.mTheList != null && this.mTheList.Count > 0)
            { 
               for (int i = 0; i < this.mTheList.Count; i++)
               {
                  this.mTheList[i].TextColor = this.mTextColor;
               }
            }
           return;
         }

         // Clear mouse over text color
         if (aCurrentY == DropMenuBar.HEADER)
         {
            if (this.mHeader != null)
               this.mHeader.TextColor = this.mTextColor;
         }
         else
         {
            if (this.mTheList != null)
               this.mTheList[aCurrentY].TextColor = this.mTextColor;
         }
      }
		
      // Set mouse over for a new location in the dropdown
      public void NewMouseLoc(int aCurrentY)
      {
         // DropMenuBar.INVALID changes nothing, not even the expanded flag. Any other value opens
         // the list and turns the header or the indexed item green, which ClearExisting later
         // resets to mTextColor.
         if (aCurrentY == DropMenuBar.INVALID)   // No new location, return 
            return;
 
         this.mIsExpanded = true;	// Show the dropdown list

         // Mouse Position text color to show it's over this location
         if (aCurrentY == DropMenuBar.HEADER)
         {
            if (this.mHeader != null)
               this.mHeader.TextColor = Color.Green; 
         }
         else
         {
            if (this.mTheList != null)
               this.mTheList[aCurrentY].TextColor = Color.Green;
         }
      }

      /// <summary>
      /// The header is drawn even when the list is collapsed. The list is drawn only when expanded,
      /// with a mListRect at least 1 pixel wide and at least one item.
      /// </summary>
      public void Draw(GameTime gameTime, SpriteBatch aSpriteBatch)
      {
         if (this.mHeader != null)
            this.mHeader.Draw(gameTime, aSpriteBatch);

         if (!this.mIsExpanded)
            return;

         if (this.mListRect.Width < 1)
            return;
         if (this.mTheList == null || this.mTheList.Count < 1)
            return;
         aSpriteBatch.Draw(this.mBorderColor, this.mListRect, this.mListRect, Microsoft.Xna.Framework.Color.White);

         // The inner box is inset 2 pixels on every side: a list box of (10,30,100,44) gives
         // (12,32,96,40), leaving a 2-pixel frame of the border texture.
         Rectangle innerRect = new Rectangle(this.mListRect.X + 2, this.mListRect.Y + 2, this.mListRect.Width - 4,
               this.mListRect.Height - 4);
         aSpriteBatch.Draw(this.mInnerColor, innerRect, innerRect, Microsoft.Xna.Framework.Color.White);
         if (this.mTheList != null)
         {
            for (int i = 0; i < this.mTheList.Count; i++)
            {
               this.mTheList[i].Draw(gameTime, aSpriteBatch);
            }
         }
      }

   }       // DropMenuList
} // namespace MidaRo.BribeVan
