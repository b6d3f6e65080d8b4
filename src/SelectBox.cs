/*
 * A scrollable list box that keeps SelectItem rows, an up and a down arrow button, and an optional
 * check box image that each new row gets. PlacePieces positions the arrows and the inner
 * rectangle, then lays out only the rows that fit from mCurIdx down; rows that don't fit get a
 * rectangle at -1, and Draw skips those rows. The mouse goes through one integer code:
 * GetMouseArea turns a position into a row index or a negative arrow constant, and ClearExisting,
 * NewMouseLoc and MouseClick act on that code. The box can be copied, logged, and written to or
 * read from an XML file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using NLog;

namespace MidaRo.BribeVan
{
    /// ****************************************************************************
    /// <summary>
    /// IS USED A LOT FOR SCROLLING
    /// </summary>
    [Serializable]
    public class SelectBox : SurfaceItem
    {
        private MyImageButton mUpArrow;
        /// <summary>
        /// True only when mCurIdx &gt; 0 at the last PlacePieces; while false the up arrow is
        /// neither drawn nor hit-tested.
        /// </summary>
        private bool mUpActive;
        private MyImageButton mDownArrow;
        /// <summary>
        /// True only when the last row got no layout at the last PlacePieces, meaning more rows lie
        /// below the visible ones.
        /// </summary>
        private bool mDownActive;
        private MyImageButton mCheckBox;
        /// <summary>
        /// Rows moved per arrow click; the full Set raises values below 1 to 1.
        /// </summary>
        private int mStep;
        private SpriteFont mFont;
        private Color mTextColor;
        private Color mInactiveColor;
        /// <summary>
        /// Serves both as the first row laid out and as the clicked row, since MouseClick stores
        /// the clicked index here. ClearAllCheckBoxes sets it to INVALID.
        /// </summary>
        private int mCurIdx;
        /// <summary>
        /// Area between the arrows that rows are stacked into; PlacePieces rebuilds it.
        /// </summary>
        private Rectangle mInnerRect;
        private List<SelectItem> mTheList;

        public MyImageButton UpArrow
        {
            get { return mUpArrow; }
            set { mUpArrow = value; }
        }

        public MyImageButton DownArrow
        {
            get { return mDownArrow; }
            set { mDownArrow = value; }
        }

        public MyImageButton CheckBox
        {
            get { return mCheckBox; }
            set { mCheckBox = value; }
        }

        public int Step
        {
            get { return mStep; }
            set { mStep = value; }
        }

        /// <summary>
        /// The font is left out of XML, so a box read back from a file has no font until one is
        /// assigned, and SetAllItemRect needs it to measure row height.
        /// </summary>
        [XmlIgnore]
        public SpriteFont FontValue
        {
            get { return mFont; }
            set { mFont = value; }
        }

        public Color TextColor
        {
            set { mTextColor = value; }
            get { return mTextColor; }
        }

        public Color InactiveColor
        {
            set { mInactiveColor = value; }
            get { return mInactiveColor; }
        }

        public int CurIdx
        {
            // Setting this does not move any rows; the new start takes effect at the next
            // PlacePieces.
            set { mCurIdx = value; }
            get { return mCurIdx; }
        }

        public List<SelectItem> TheList
        {
            get { return mTheList; }
            set { mTheList = value; }
        }


        /// /////////////////////////////////////////////////////////////////////////
        /// /////////////////////////////////////////////////////////////////////////
        public SelectBox()
        {
            // Reset gives null arrows, so PlacePieces can't run until arrows are supplied.
            Reset();
        }

        public SelectBox(MyImageButton aUpArrow,
                 MyImageButton aDownArrow,
                                 int aStep,
                         MyImageButton aCheckBox,
                         SpriteFont aFont,
                         Color aTextColor,
                         Color aInactiveColor,
                         Rectangle aBorderBox)
        {
            Set("deftName", aUpArrow, aDownArrow, aStep, aCheckBox,
                                aFont, aTextColor, aInactiveColor, aBorderBox);
        }

        public SelectBox(string aName,
                 MyImageButton aUpArrow,
                 MyImageButton aDownArrow,
                                 int aStep,
                         MyImageButton aCheckBox,
                         SpriteFont aFont,
                         Color aTextColor,
                         Color aInactiveColor,
                         Rectangle aBorderBox)
        {
            Set(aName, aUpArrow, aDownArrow, aStep, aCheckBox, aFont, aTextColor, aInactiveColor, aBorderBox);
        }

        /// ---------------------------------------------------------------------
        /// ---------------------------------------------------------------------
        /// <summary>
        /// This should be done at changes to box screen area and changes in number of
        /// entries.
        /// </summary>
        public void PlacePieces()
        {
            // Arrows sit 40 px in from the left edge. With a screen area of (100, 50, 300, 200)
            // and 20 px arrows, the up arrow goes to (140, 60) and the down arrow to (140, 220);
            // the inner rect is (100, 90, 300, 120), leaving 20 px between each arrow and the
            // rows.
            int btnW = 40;
            int btnX = btnW + mScreenArea.X;
            int btnY = 10 + mScreenArea.Y;

            mUpArrow.MoveTo(btnX, btnY);
            if (mCurIdx > 0)
            {
                mUpActive = true;
            }
            else
            {
                mUpActive = false;
            }

            btnX = btnW + mScreenArea.X;
            int bottomY = mScreenArea.Y + mScreenArea.Height;
            btnY = bottomY - 10 - mDownArrow.ImSprite.ScreenArea.Height;

            mDownArrow.MoveTo(btnX, btnY);

            int ry = (mScreenArea.Y + 20 + mUpArrow.ImSprite.ScreenArea.Height);
            int ry2 = (bottomY - 20 - mDownArrow.ImSprite.ScreenArea.Height);
            mInnerRect = new Rectangle(mScreenArea.X, ry, mScreenArea.Width, (ry2 - ry));

            // Rows must be laid out before the check below, which reads the last row's rectangle.
            SetAllItemRect();

            // Only the last row is checked: if SetAllItemRect stopped before it, its X is still -1
            // and the down arrow is needed. An empty list leaves the down arrow off.
            if (mTheList.Count > 0 && mTheList[mTheList.Count - 1].Rect.X < 0)
            {
                mDownActive = true;
            }
            else
            {
                mDownActive = false;
            }
        }

        /// ---------------------------------------------------------------------
        /// Blank out the Rect of all mTheList items, then lay out the items
        /// that fit, starting at mCurIdx.
        /// ---------------------------------------------------------------------
        private void SetAllItemRect()
        {
            int i;

            // Rows stack from the inner rect's top edge.
            int bly = mInnerRect.Y;

            for (i = 0; i < mTheList.Count; ++i)
            {
                // Every row is first marked hidden with -1, so rows above mCurIdx and rows past
                // the cutoff stay hidden; Draw skips rows with a negative X.
                mTheList[i].Rect = new Rectangle(-1, -1, -1, -1);

                if (mTheList[i].CheckBox != null)
                {
                    mTheList[i].CheckBox.MoveTo(-1, -1);
                }
            }

            // The font's line height is taken from one sample string and used for every row.
            float dh = mFont.MeasureString("File").Y;   // Height of string with font
            int liHeight;

            // Without a check box a row is font height + 2. With one, the taller of font or check
            // box image is used, plus 6: font 18 and box 24 give 30.
            if (mCheckBox == null)     // Choose line height as bigger of two elements.
            {
                liHeight = (int)dh + 2;
            }
            else
            {
                if (dh < mCheckBox.ImSprite.ScreenArea.Height)
                {
                    liHeight = mCheckBox.ImSprite.ScreenArea.Height + 6;
                }
                else
                {
                    liHeight = (int)dh + 6;
                }
            }

            // Rows are placed from mCurIdx onward. With inner top 90, height 120 and 30 px rows,
            // rows go at 90, 120 and 150; after the third, 180 + 30 reaches 210 and the loop
            // stops.
            for (i = mCurIdx; i < mTheList.Count; ++i)
            {
                SelectItem msi = mTheList[i];

                msi.AlignTo(mScreenArea.X,
                        bly, mScreenArea.Width, liHeight);

                bly += liHeight;
                // The test comes after placing, so the row at mCurIdx is always laid out even when
                // the inner rect is shorter than one line.
                if ((bly + liHeight) >= (mInnerRect.Y + mInnerRect.Height))
                {
                    break;
                }
            }
        }

        /// ---------------------------------------------------------------------
        /// ---------------------------------------------------------------------
        public SelectBox(SelectBox aBox)
        {
            // The copy takes neither CurIdx nor the inner rect, and both arrow flags start false
            // until PlacePieces runs on it.
            Set(aBox);
        }

        /// <summary>
        /// Returned by GetDerivedType and used as the prefix in file error logs.
        /// </summary>
        public static string CLASS_NAME = typeof(SelectBox).Name;

        public void Reset()
        {
            // Base name and default area go through the base Set; PlacePieces is not called
            // because both arrows are null here.
            Set("", new Rectangle(10, 10, 300, 50));
            mUpArrow = null;
            mUpActive = false;
            mDownArrow = null;
            mDownActive = false;
            mStep = 1;
            mCheckBox = null;
            mFont = null;
            mTextColor = Color.Black;
            mInactiveColor = Color.Gray;
            mCurIdx = 0;
            mInnerRect = Rectangle.Empty;
            mTheList = new List<SelectItem>();
        }

        /// <summary>
        /// The codes are negative so they never collide with a row index in the mouse code shared
        /// by GetMouseArea, ClearExisting, NewMouseLoc and MouseClick.
        /// </summary>
        public const int INVALID = -1;
        public const int UPARROW = -2;
        public const int DOWNARROW = -3;

        public void Set(string aName,
         MyImageButton aUpArrow,
         MyImageButton aDownArrow,
                         int aStep,
                 MyImageButton aCheckBox,
                 SpriteFont aFont,
                 Color aTextColor,
                 Color aInactiveColor,
                 Rectangle aBorderBox)
        {
            // Reset runs first, so any rows already in the list are dropped and CurIdx returns to
            // 0.
            Reset();

            Set(aName, aBorderBox);

            // New MyImageButton objects are built from the given arrows; PlacePieces at the end
            // reads both arrows' sprite heights, so both are needed.
            mUpArrow = new MyImageButton(aUpArrow);
            mDownArrow = new MyImageButton(aDownArrow);
            mStep = aStep;
            if (mStep < 1)
            {
                mStep = 1;
            }

            // A null check box is kept as null; row height then depends on the font only.
            if (aCheckBox != null)
            {
                mCheckBox = new MyImageButton(aCheckBox);
            }
            else
            {
                mCheckBox = null;
            }

            mFont = aFont;
            mTextColor = aTextColor;
            mInactiveColor = aInactiveColor;

            // With the list just emptied this places the arrows and inner rect, and turns both
            // arrow flags off.
            PlacePieces();
        }

        public void Set(SelectBox from)
        {
            // No Reset here, so CurIdx and the inner rect keep this object's values, and no
            // PlacePieces is run.
            Set(from.mName, from.mScreenArea);

            mUpArrow = new MyImageButton(from.mUpArrow);
            mUpActive = false;
            mDownArrow = new MyImageButton(from.mDownArrow);
            mDownActive = false;
            mStep = from.mStep;

            if (from.mCheckBox != null)
            {
                mCheckBox = new MyImageButton(from.mCheckBox);
            }
            else
            {
                mCheckBox = null;
            }

            mFont = from.mFont;
            mTextColor = from.mTextColor;
            mInactiveColor = from.mInactiveColor;
            // Each row goes through the SelectItem copy constructor into a new list, so adding or
            // removing rows on one box leaves the other's list unchanged.
            mTheList = new List<SelectItem>();
            for (int i = 0; i < from.mTheList.Count; ++i)
            {
                mTheList.Add(new SelectItem(from.mTheList[i]));
            }
        }

        public void AddItem(SelectItem item)
        {
            // The row gets no layout until PlacePieces runs.
            mTheList.Add(item);
        }

        public void EmptyList()
        {
            mTheList.Clear();
        }

        public int GetCount()
        {
            return mTheList.Count;
        }

        public SelectItem GetItem(int idx)
        {
            // Indexes at or past the end give null instead of throwing.
            if (idx >= mTheList.Count)
            {
                return null;
            }

            return mTheList[idx];
        }

        public bool RemoveAt(int aIdx)
        {
            // Out-of-range indexes return false and change nothing; the layout is not redone on
            // removal.
            if (aIdx < 0 || aIdx >= mTheList.Count)
            {
                return false;
            }

            mTheList.RemoveAt(aIdx);
            return true;
        }

        public int FindDesc(string aDesc)
        {
            // Returns the first row whose text matches exactly, or INVALID when none does.
            for (int i = 0; i < mTheList.Count; ++i)
            {
                SelectItem msi = mTheList[i];

                if (msi.Desc == aDesc)
                {
                    return i;
                }
            }

            return INVALID;
        }

        public SelectItem GetHeader(string aDesc)
        {
            // Same search as FindDesc but returns the row itself, or null.
            for (int i = 0; i < mTheList.Count; ++i)
            {
                SelectItem msi = mTheList[i];

                if (msi.Desc == aDesc)
                {
                    return msi;
                }
            }

            return null;
        }

        /// ---------------------------------------------------------------------
        /// Move the BorderBox rect to a new location.  Need to call this after
        /// all members are set.
        /// <param name="aBorder">The border rectangle.</param>
        /// ---------------------------------------------------------------------
        public void MoveBorderBox(Rectangle aBorder)
        {
            // Takes a copy of the rectangle and redoes the layout, so both arrows must be set
            // first.
            mScreenArea = new Rectangle(aBorder.X, aBorder.Y, aBorder.Width, aBorder.Height);

            PlacePieces();
        }

        public override string ToString()
        {
            // Only the presence of arrows and font is reported, not their contents.
            string uarrow = "(null)";
            if (mUpArrow != null)
            {
                uarrow = "(set)";
            }
            string darrow = "(null)";
            if (mDownArrow != null)
            {
                darrow = "(set)";
            }
            string font = "(null)";
            if (mFont != null)
            {
                font = "(set)";
            }

            string buff = "SelectBox: UpArrow=" + uarrow + ", DownArrow=" +
                                    darrow + ", Font=" + font + ", TextColor=" +
                                    mTextColor + ", InactiveColor=" + mInactiveColor +
                                    ", ScreenArea=" + mScreenArea + "\r\n";
            buff += "item count=" + mTheList.Count() + "\r\n";
            for (int i = 0; i < mTheList.Count(); ++i)
            {
                buff += "[" + i + "]:" + mTheList[i].ToString() + "\r\n";
            }
            buff += "End of SelectBox";
            return buff;
        }

        /// ---------------------------------------------------------------------
        /// <summary>
        /// Write out the items in this class.
        /// </summary>
        /// <param name="indent">This string is prefixed on
        /// each display string.</param>
        /// <param name="hdr">This a description of where this came from.</param>
        /// ---------------------------------------------------------------------
        public void Logit(string indent, string hdr, LogLevel lvl)
        {
            string font = "(null)";
            if (mFont != null)
            {
                font = "(set)";
            }

            // Arrows and rows write their own lines through their own Logit, each with two more
            // spaces of indent.
            logger.Log(lvl, indent + hdr + " SelectBox:");
            logger.Log(lvl, indent + "  Name='" + mName + "', ScreenArea=" + mScreenArea +
                            ", InnerRect=" + mInnerRect);
            logger.Log(lvl, indent + "  UpActive=" + mUpActive + ", DownActive=" + mDownActive);

            if (mUpArrow == null)
            {
                logger.Log(lvl, indent + "  UpArrow=(null)");
            }
            else
            {
                mUpArrow.Logit(indent + "  ", "UpArrow:", lvl);
            }

            if (mDownArrow == null)
            {
                logger.Log(lvl, indent + "  DownArrow=(null)");
            }
            else
            {
                mDownArrow.Logit(indent + "  ", "DownArrow:", lvl);
            }

            logger.Log(lvl, indent + "  Font=" + font + ", TextColor=" + mTextColor + ", InactiveColor=" +
                            mInactiveColor + ", CurIdx=" + mCurIdx);
            logger.Log(lvl, "");
            logger.Log(lvl, indent + "  item count=" + mTheList.Count() + ":");
            for (int i = 0; i < mTheList.Count(); ++i)
            {
                mTheList[i].Logit(indent + "    ", "[" + i + "]:", lvl);
            }
            logger.Log(lvl, indent + "End of SelectBox");
        }

        public void LogitL(string indent, string hdr, LogLevel lvl)
        {
            // Short form: one header line, then each row through its own LogitL.
            string uarrow = "(null)";
            if (mUpArrow != null)
            {
                uarrow = "(set)";
            }
            string darrow = "(null)";
            if (mDownArrow != null)
            {
                darrow = "(set)";
            }

            logger.Log(lvl, indent + hdr + " SelectBox: UpArrow=" + uarrow +
                                ", DownArrow=" + darrow + ", ScreenArea=" + mScreenArea +
                        ", item count=" + mTheList.Count() + ":");

            for (int i = 0; i < mTheList.Count(); ++i)
            {
                mTheList[i].LogitL(indent + "  ", "[" + i + "]:", lvl);
            }
            logger.Log(lvl, indent + "End of SelectBox\r\n");
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Convert the SelectBoxData to XML string.
        /// </summary>
        /// <returns>A string containing XML.</returns>
        /// -------------------------------------------------------------------
        public string ToXML()
        {
            // XmlSerializer writes the public read/write properties; the font is skipped by its
            // XmlIgnore.
            try
            {
                MemoryStream memstr = new MemoryStream();
                XmlSerializer serializer = new XmlSerializer(typeof(SelectBox));

                XmlTextWriter writer = new XmlTextWriter(memstr, System.Text.Encoding.UTF8);
                writer.Formatting = Formatting.Indented;
                writer.Indentation = 2;
                serializer.Serialize(writer, this);

                // The writer's base stream is the same memory stream, so its bytes hold the
                // serialized XML.
                memstr = (MemoryStream)writer.BaseStream;
                string buff = UTF8ByteArrayToString(memstr.ToArray());
                return buff;
            }
            catch (Exception e)
            {
                // The error is logged and rethrown wrapped, so callers still see a failure.
                logger.Error("SelectBox.ToXML: Exception '" + e + "'");
                throw new Exception("SelectBox_ToXML", e);
            }
        }

        static private string UTF8ByteArrayToString(byte[] characters)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            string constructedString = encoding.GetString(characters);
            return constructedString;
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Parse XML into SelectBoxData.
        /// </summary>
        /// <param name="xml">An XML string.</param>
        /// <returns>Null or a SelectBoxData class.</returns>
        /// -------------------------------------------------------------------
        public SelectBox FromXML(string xml)
        {
            // A new box is returned and this one is left unchanged; a null or empty string gives
            // null.
            SelectBox sb = null;
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(SelectBox));
                    sb = (SelectBox)deserializer.Deserialize(new StringReader(xml));
                }
                catch (Exception e)
                {
                    logger.Error("SelectBox.FromXML: Got exception '" + e + "'");
                    throw new Exception("SelectBox_FromXML", e);
                }
            }
            return sb;
        }

        public bool WriteFile(string fileName)
        {
            try
            {
                // Any failure, including the wrapped ToXML exception, is logged and reported as
                // false.
                string xml = ToXML();
                using StreamWriter writer = new StreamWriter(fileName);
                writer.Write(xml);
                writer.Close();
            }
            catch (Exception e)
            {
                logger.Error(CLASS_NAME + ".WriteFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        public bool ReadFile(string fileName)
        {
            try
            {
                StreamReader reader = new StreamReader(fileName);
                string fileInput = reader.ReadToEnd();
                reader.Close();
                // An empty file gives null from FromXML, so Set throws here and the method returns
                // false. On success the rows are copied in but no PlacePieces runs and the font
                // stays unset.
                Set(FromXML(fileInput));
            }
            catch (Exception e)
            {
                logger.Error(CLASS_NAME + ".ReadFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        /// -----------------------------------------------------------------------
        /// -----------------------------------------------------------------------
        public void GetMouseArea(MouseState aMouseState, out int newX)
        {
            // Current mouse area over items.

            if (mUpActive && mUpArrow.LocInButton(aMouseState.X, aMouseState.Y))
            {
                newX = UPARROW;
                return;
            }

            if (mDownActive && mDownArrow.LocInButton(aMouseState.X, aMouseState.Y))
            {
                newX = DOWNARROW;
                return;
            }

            for (int i = 0; i < mTheList.Count; ++i)
            {
                // Rows drawn in the inactive colour are skipped, so the colour alone marks a row
                // as unselectable.
                if (mTheList[i].MouseInRect(aMouseState) &&
                        mTheList[i].TextColor != mInactiveColor)
                {
                    newX = i;
                    return;
                }
            }

            // INVALID means the mouse is over nothing that reacts.
            newX = INVALID;
        }

        public void ClearExisting(int aCurrentX)
        {
            // INVALID and indexes past the end return at once. Arrow codes are negative, so they
            // pass this test and reach the checks below.
            if (aCurrentX == INVALID || aCurrentX >= mTheList.Count)
            {
                return;
            }

            if (aCurrentX == UPARROW)
            {
                // The arrow code is passed straight to the arrow button; a row index does nothing
                // here.
                mUpArrow.ClearExisting(aCurrentX, 0);
                return;
            }

            if (aCurrentX == DOWNARROW)
            {
                mDownArrow.ClearExisting(aCurrentX, 0);
                return;
            }
        }

        public void NewMouseLoc(int aCurrentX)
        {
            // Same filtering as ClearExisting; only the arrow codes reach a button.
            if (aCurrentX == INVALID ||
               (aCurrentX >= mTheList.Count))
            {
                return;
            }

            if (aCurrentX == UPARROW)
            {
                mUpArrow.NewMouseLoc(aCurrentX);
                return;
            }

            if (aCurrentX == DOWNARROW)
            {
                mDownArrow.NewMouseLoc(aCurrentX);
                return;
            }
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// Clicked on some part of the box.
        ///
        /// Clear all check boxes and set the one that was clicked on when its
        /// in there.
        /// Always return INVALID for up and down arrow.
        /// </summary>
        /// <param name="aCurrentX">Mouse location.</param>
        /// <returns>If change, then the mouse location else INVALID.</returns>
        /// -------------------------------------------------------------------
        public int MouseClick(int aCurrentX)
        {
            int newX;

            // Codes past the end of the list give INVALID without changing anything.
            if (aCurrentX == INVALID ||
                     (aCurrentX >= mTheList.Count))
            {
                return INVALID;
            }

            if (aCurrentX == UPARROW)
            {
                // Moves up by mStep but not past 0: CurIdx 5 with step 3 goes to 2, then to 0.
                if (mCurIdx > 0)
                {
                    mCurIdx -= mStep;
                    if (mCurIdx < 0)
                    {
                        mCurIdx = 0;
                    }
                    PlacePieces();
                }

                return INVALID;
            }

            if (aCurrentX == DOWNARROW)
            {
                // Moves down by mStep, then clamps to Count - Step and to 0. With 10 rows and step
                // 3, CurIdx 6 becomes 9, then 7. With 2 rows and step 3, 0 becomes 3, then -1,
                // then 0.
                if (mCurIdx < (mTheList.Count - 1))
                {
                    mCurIdx += mStep;
                    if (mCurIdx > (mTheList.Count - mStep))
                    {
                        mCurIdx = mTheList.Count - mStep;
                    }

                    if (mCurIdx < 0)
                    {
                        mCurIdx = 0;
                    }

                    PlacePieces();
                }

                return INVALID;
            }

            // ClearAllCheckBoxes reports which row was highlighted before, and it also sets CurIdx
            // to INVALID, so CurIdx is set to the clicked row right after.
            int oldX = ClearAllCheckBoxes();

            newX = aCurrentX;
            // No layout is done here; at the next PlacePieces the clicked row becomes the first
            // one shown.
            mCurIdx = newX;
            if (mTheList[newX].CheckBox != null)
            {
                mTheList[newX].CheckBox.IsHighlighted = true;
            }

            // Clicking the row that was already highlighted leaves it highlighted and returns
            // INVALID, so only a real change gives an index.
            if (newX == oldX)
            {
                return INVALID;
            }

            return newX;
        }

        public int ClearAllCheckBoxes()
        {
            int i;

            int oldX = INVALID;
            // Callers set CurIdx to a real row before the next PlacePieces, which starts laying
            // out rows at this value.
            mCurIdx = INVALID;      // Out of range (>=0).
            for (i = 0; i < mTheList.Count; ++i)
            {
                if (mTheList[i].CheckBox != null)
                {
                    if (mTheList[i].CheckBox.IsHighlighted)
                    {
                        // If several rows are highlighted, the highest index is the one returned.
                        oldX = i;
                    }

                    mTheList[i].CheckBox.IsHighlighted = false;
                }
            }

            return oldX;
        }

        /// -------------------------------------------------------------------
        /// <summary>
        /// DOES NOT ACCEPT STATUS!
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="aSpriteBatch"></param>
        /// -------------------------------------------------------------------
        public void Draw(GameTime gameTime, SpriteBatch aSpriteBatch)
        {
            // Drawn in order: up arrow, then the laid-out rows, then the down arrow, each arrow
            // only while its flag is set.
            if (mUpActive)
            {
                mUpArrow.Draw(gameTime, aSpriteBatch);
            }

            for (int i = 0; i < mTheList.Count; ++i)
            {
                // A negative X marks a row that SetAllItemRect left hidden.
                if (mTheList[i].Rect.X >= 0)
                {
                    mTheList[i].Draw(gameTime, aSpriteBatch);
                }
            }

            if (mDownActive)
            {
                mDownArrow.Draw(gameTime, aSpriteBatch);
            }
        }

        public void AddNewItem(string aDesc, bool aPlacePieces, bool aIsActive)
        {
            SelectItem msi;
            if (aIsActive)
            {
                // Every row gets the same check box template and an empty rectangle; it has no
                // position until PlacePieces.
                msi = new SelectItem(aDesc, mCheckBox,
                Rectangle.Empty, mFont, mTextColor);
            }
            else
            {
                // Inactive rows use the inactive colour, and GetMouseArea skips rows drawn in that
                // colour.
                msi = new SelectItem(aDesc, mCheckBox,
                                 Rectangle.Empty, mFont, mInactiveColor);
            }

            AddItem(msi);

            // Passing false lets a caller add many rows and lay them out once at the end.
            if (aPlacePieces)
            {
                PlacePieces();
            }
        }

        public void AddNewItem(string aDesc, bool aPlacePieces, bool aIsActive, Color aTextColor)
        {
            SelectItem msi;
            if (aIsActive)
            {
                // If the given colour equals the inactive colour, GetMouseArea treats the row as
                // unselectable even though it was added as active.
                msi = new SelectItem(aDesc, mCheckBox,
                                 Rectangle.Empty, mFont, aTextColor);
            }
            else
            {
                msi = new SelectItem(aDesc, mCheckBox,
                                 Rectangle.Empty, mFont, mInactiveColor);
            }

            AddItem(msi);

            if (aPlacePieces)
            {
                PlacePieces();
            }
        }

        public void SortAlphaDown()
        {
            // Only the order changes: CurIdx keeps its position, not its row, and nothing is laid
            // out again.
            mTheList.Sort(CompareAlphaDown);
        }

        static private int CompareAlphaDown(SelectItem x, SelectItem y)
        {
            // Swapping the arguments gives descending order; string.CompareTo compares with the
            // current culture.
            return (y.Desc.CompareTo(x.Desc));
        }


        public void SortAlphaUp()
        {
            mTheList.Sort(CompareAlphaUp);
        }

        static private int CompareAlphaUp(SelectItem x, SelectItem y)
        {
            // Ascending order by row text.
            return (x.Desc.CompareTo(y.Desc));
        }

        /// *******************************************************************
        /// <summary>
        /// Returns the width of the longest line.  This only works with
        /// non-proportional chars.
        /// </summary>
        /// <returns>Pixels, 0 if none.</returns>
        /// *******************************************************************
        public int FindLongestLine()
        {
            int i;

            // Each row is measured with its own font; an empty list returns 0.
            int xMax = 0;
            for (i = 0; i < mTheList.Count; ++i)
            {
                SelectItem si = mTheList[i];
                int curX = (int)si.FontValue.MeasureString(si.Desc).X;
                if (curX > xMax)
                {
                    xMax = curX;
                }
            }

            return xMax;
        }

        // Do this virtual override to tell calling routines what derived class
        // was instantiated.
        public override string GetDerivedType()
        {
            // Returns the shared static CLASS_NAME.
            return CLASS_NAME;
        }
    }
}
