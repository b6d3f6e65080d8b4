using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using NLog;

namespace MidaRo.BribeVan
{
    //=========================================
    // SpriteFontList:  A list of SpriteFontItem objects
    //  intended for storage of SpriteFonts in an XML file.
    //=========================================

    [Serializable]
    public class SpriteFontList
    {
        /// <summary>
        /// Type.ToString gives the namespace-qualified name, used as the prefix of log messages.
        /// </summary>
        public static string CLASS_NAME = typeof(SpriteFontList).ToString();

        // Logger for this class
        static private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        //========================================
        // Member(s)
        //========================================

        // The item list.
        private List<SpriteFontItem> mTheList;

        /// <summary>
        /// XmlSerializer reads and writes the list through this public property; the private field
        /// itself is not serialized. Assigning null here makes most methods below throw.
        /// </summary>
        public List<SpriteFontItem> TheList
        {
            get { return mTheList; }
            set { mTheList = value; }
        }


        //========================================
        // Constructor(s)
        //========================================

        //-----------------------------------------
        // SpriteFontList:
        //  Constructor
        //-----------------------------------------
        public SpriteFontList()
        {
            // XmlSerializer needs this public parameterless constructor; Reset guarantees a
            // non-null, empty list before any item is added.
            Reset();
        }

        //-----------------------------------------
        // SpriteFontList:
        //  Constructor
        //-----------------------------------------
        public SpriteFontList(SpriteFontList aList)
        {
            Set(aList);
        }

        //========================================
        // Other methods.
        //========================================

        //-----------------------------------------
        // Reset:
        //  Reset the members of this list.
        //-----------------------------------------
        public void Reset()
        {
            mTheList = new List<SpriteFontItem>();
        }

        //-----------------------------------------
        // Set:
        //  Copy the members of 'from' list.
        //-----------------------------------------
        public void Set(SpriteFontList from)
        {
            // A new list and new item objects are built, so later adds or removes on either list
            // do not affect the other. A null 'from' throws.
            mTheList = new List<SpriteFontItem>();
            for (int i = 0; i < from.mTheList.Count; i++)
            {
                mTheList.Add(new SpriteFontItem(from.mTheList[i]));
            }
        }

        //-----------------------------------------
        // AddItem:
        //  Add an item to the list.
        //-----------------------------------------
        public void AddItem(SpriteFontItem item)
        {
            mTheList.Add(item);
        }

        //-----------------------------------------
        // GetCount:
        //  Get the item count.
        //-----------------------------------------
        public int GetCount()
        {
            return mTheList.Count;
        }

        //-----------------------------------------
        // GetItem:
        //  Get the indexed item.
        //-----------------------------------------
        public SpriteFontItem GetItem(int idx)
        {
            // Out-of-range indexes answer null rather than throwing.
            if (idx < 0 || idx >= mTheList.Count)
                return null;
            return mTheList[idx];
        }

        //-----------------------------------------
        // RemoveAt:
        //  Remove an item by number.
        //-----------------------------------------
        public bool RemoveAt(int aIdx)
        {
            // Out-of-range indexes answer false and leave the list untouched; on success every
            // later item moves down one index.
            if (aIdx < 0 || aIdx >= mTheList.Count)
                return false;

            mTheList.RemoveAt(aIdx);
            return true;
        }

        //-----------------------------------------
        // FindContentName:
        //  Find a SpriteFontItem with a specified
        //   ContentName and return its list index.
        // Answer -1 if fails.
        //-----------------------------------------
        public int FindContentName(string aName)
        {
            for (int i = 0; i < mTheList.Count; i++)
            {
                SpriteFontItem spfi = mTheList[i];
                // String == compares case-sensitively and ordinally, and the first match wins when
                // names repeat. A null aName matches an item whose ContentName is null.
                if (spfi.ContentName == aName)
                    return i;
            }
            return (-1);
        }


        //========================================
        // Debugging Methods
        //========================================

        //-----------------------------------------
        // ToString: for debugging.
        //-----------------------------------------
        public override string ToString()
        {
            string str = "SpriteFontList item count=" + mTheList.Count() + "\r\n";
            for (int i = 0; i < mTheList.Count(); i++)
            {
                str += "[" + i + "]:" + mTheList[i].ToString() + "\r\n";
            }
            str += "End of SpriteFontList";
            return str;
        }

        //-----------------------------------------
        // Logit:
        //  Log the items of this list at
        //   the specified logging level for debug.
        //-----------------------------------------
        public void Logit(string indent, string hdr, LogLevel lvl)
        {
            // A null hdr falls to the else branch, where concatenation treats it as empty and
            // leaves a leading space.
            if (hdr == "")
            {
                logger.Log(lvl, indent + "SpriteFontList: item count=" + mTheList.Count() + ":");
            }
            else
            {
                logger.Log(lvl, indent + hdr + " SpriteFontList: item count=" + mTheList.Count() + ":");
            }
            for (int i = 0; i < mTheList.Count(); i++)
            {
                // Item lines are indented two more spaces than the header so nesting shows in the
                // log.
                mTheList[i].Logit(indent + "  ", "[" + i + "]:", lvl);
            }
            logger.Log(lvl, indent + "End of SpriteFontList");
        }

        //-----------------------------------------
        // LogitL:
        //  Log the items of this list at
        //   the specified logging level for debug.
        //-----------------------------------------
        public void LogitL(string indent, string hdr, LogLevel lvl)
        {
            // Same layout as Logit; only the per-item call differs, using the item's LogitL.
            if (hdr == "")
            {
                logger.Log(lvl, indent + "SpriteFontList: item count=" + mTheList.Count() + ":");
            }
            else
            {
                logger.Log(lvl, indent + hdr + " SpriteFontList: item count=" + mTheList.Count() + ":");
            }
            for (int i = 0; i < mTheList.Count(); i++)
            {
                mTheList[i].LogitL(indent + "  ", "[" + i + "]:", lvl);
            }
            logger.Log(lvl, indent + "End of SpriteFontList");
        }

        //========================================
        // Write/Read SpriteFontList XML File Methods
        //========================================

        //-----------------------------------------
        // ToXML:
        //  Serialize the SpriteFontList into an xml string.
        //-----------------------------------------
        public string ToXML()
        {
            try
            {
                MemoryStream memoryStream = new MemoryStream();

                // Create a serializer ready to serialize a SpriteFontList type
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(SpriteFontList));

                // Create a TextWriter ready to write serialized data into the memory stream.
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

                // Get the SpriteFontList object and serialize it as xml - to the stream...
                xmlTextWriter.Formatting = Formatting.Indented;
                xmlTextWriter.Indentation = 2;
                // The XML is written as UTF-8 bytes into the memory stream, indented by two
                // spaces.
                xmlSerializer.Serialize(xmlTextWriter, this);

                // set the memory stream to the new version in the text writer...
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;

                // Convert the bytes of the memory stream to a string (UTF8).
                string str = UTF8ByteArrayToString(memoryStream.ToArray());

                return str;
            }
            catch (Exception ex)
            {
                logger.Error("SpriteFontList.ToXML: Exception '" + ex + "'");
                // The original exception rides along as InnerException; callers catching a
                // specific type will only see System.Exception.
                throw new Exception("SpriteFontList_ToXML", ex);
            }
        }

        //----------------------------------------------------
        // UTF8ByteArrayToString: 
        //  Convert bytes to string...
        //----------------------------------------------------
        static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        //-----------------------------------------
        // FromXML:
        //  Create a SpriteFontList from a string holding xml for it.
        // Answer the SpriteFontList or null if unable.
        //-----------------------------------------
        public SpriteFontList FromXML(string xml)
        {
            // This builds and answers a new list; the list this is called on is not changed.
            SpriteFontList book = null;
            // Null or empty input answers null without throwing; a malformed string throws
            // instead.
            if (xml != null && xml.Length > 0)
            {
                // Try to deserialize the string xml.
                try
                {
                    // Create a serializer ready to deserialize a SpriteFontList type.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(SpriteFontList));

                    // Deserialize the list from the string.
                    book = (SpriteFontList)xmlSerializer.Deserialize(new StringReader(xml));

                    // restore derived stuff.
                    book.SetDerived();
                }
                catch (Exception ex)
                {
                    logger.Error("SpriteFontList.FromXML: Got exception '" + ex + "'");
                    throw new Exception("SpriteFontList_FromXML", ex);
                }
            }
            return (book);
        }

        //-----------------------------------------
        // WriteFile:
        //  Write the SpriteFontList as an
        //  xml file to a specified path.
        // Answer true if successful.
        //-----------------------------------------
        public bool WriteFile(string fileName)
        {
            try
            {
                // Get the XML for this object.
                string str = ToXML();

                // StreamWriter opened by path overwrites any existing file at that path and writes
                // UTF-8.
                using StreamWriter sw = new StreamWriter(fileName);

                // Write it to the specified file
                sw.Write(str);

                // Close the file.
                sw.Close();
            }
            catch (Exception ex)
            {
                logger.Error(CLASS_NAME + ".WriteFile: Got exception '" + ex + "'");
                // Failures are logged and turned into false, so callers never see the exception
                // from ToXML.
                return (false);
            }
            return (true);
        }

        //-----------------------------------------
        // ReadFile:
        //  Try from the specified path to read:
        //   An xml version of a SpriteFontList object.
        // Answer true if successful.
        //-----------------------------------------
        public bool ReadFile(string fileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fileName);

                string xml = sr.ReadToEnd();

                // close the file.
                sr.Close();

                // Set our state to the restored state.
                Set(FromXML(xml));
            }
            catch (Exception ex)
            {
                logger.Error(CLASS_NAME + ".ReadFile: Got exception '" + ex + "'");
                return (false);
            }
            return (true);
        }

        //-----------------------------------------
        // InitFonts:
        //    Initialize the bank of font contents.
        // Call this at APP INITIALIZE!!
        //-----------------------------------------
        public void InitFonts(ContentManager Content)
        {
            // Items are appended without a duplicate check, so calling this twice doubles the
            // list; name lookups then return the first match.
            SpriteFontItem item;

            // Declare a default sprite font, currently null.
            SpriteFont dfltSpriteFont = null;

            logger.Info(CLASS_NAME + ".InitFonts:1:");

            // Consolas fonts
            item = new SpriteFontItem(Content, "Consolas10", "Consolas", 10, false, dfltSpriteFont);
            // The first font that loads becomes the default handed to every later item, so items
            // built before any load succeeds get null. Reordering these blocks changes which font
            // is the default.
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas10Bold", "Consolas", 10, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas12Bold", "Consolas", 12, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas14Bold", "Consolas", 14, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas18Bold", "Consolas", 18, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas22Bold", "Consolas", 22, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas24Bold", "Consolas", 24, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas36Bold", "Consolas", 36, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas48Bold", "Consolas", 48, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Consolas72Bold", "Consolas", 72, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);

            // Arial fonts
            item = new SpriteFontItem(Content, "Arial10", "Arial", 10, false, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial10Bold", "Arial", 10, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial12", "Arial", 12, false, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial12Bold", "Arial", 12, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial14Bold", "Arial", 14, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial18Bold", "Arial", 18, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial24Bold", "Arial", 24, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial36Bold", "Arial", 36, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial36", "Arial", 36, false, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial48Bold", "Arial", 48, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);
            item = new SpriteFontItem(Content, "Arial72Bold", "Arial", 72, true, dfltSpriteFont);
            if (dfltSpriteFont == null && item.SpriteFontValue != null)
                dfltSpriteFont = item.SpriteFontValue;
            AddItem(item);

            // for debugging.
            Logit("", CLASS_NAME + ".InitFonts:", LogLevel.Debug);
        }

        //-----------------------------------------
        // GetConsolasBoldFont:
        //  Get a Consolas Bold font closest to the supplied parameters.
        //-----------------------------------------
        public SpriteFont GetConsolasBoldFont(int aSize)
        {
            // Screen size shifts the requested step before clamping: SML lowers it by 2, LAP by 1,
            // LRG raises it by 1, and any other size leaves it as is. For example, step 3 on SML
            // becomes 1 and gives Consolas12Bold; step 7 on LRG becomes 8, is clamped to 7 and
            // gives Consolas72Bold.
            ScreenDimensions.ScreenSize snNum = ScreenDimensions.GetScreenSize();
            if (snNum == ScreenDimensions.ScreenSize.SML)
            {
                aSize = aSize - 2;
            }
            else if (snNum == ScreenDimensions.ScreenSize.LAP)
            {
                aSize = aSize - 1;
            }
            else if (snNum == ScreenDimensions.ScreenSize.LRG)
            {
                aSize = aSize + 1;
            }

            // Clamping keeps the step in 0..7 so every value, including negative or very large
            // requests, lands on one of the eight switch cases.
            if (aSize < 0)
                aSize = 0;
            if (aSize > 7)
                aSize = 7;

            // The answer comes from GetFont, so it is null when the named item is not in the list
            // or its SpriteFontValue did not load.
            switch (aSize)
            {
                case 0: return GetFont("Consolas10Bold");
                case 1: return GetFont("Consolas12Bold");
                case 2: return GetFont("Consolas14Bold");
                case 3: return GetFont("Consolas18Bold");
                case 4: return GetFont("Consolas24Bold");
                case 5: return GetFont("Consolas36Bold");
                case 6: return GetFont("Consolas48Bold");
                default: return GetFont("Consolas72Bold");
            }
        }

        //-----------------------------------------
        // GetArialBoldFont:
        //  Get an Arial Bold font closest to the supplied parameters.
        //-----------------------------------------
        public SpriteFont GetArialBoldFont(int aSize)
        {
            // Same step adjustment and 0..7 clamp as GetConsolasBoldFont; for example, step 2 on
            // LAP becomes 1 and asks for Arial12Bold.
            ScreenDimensions.ScreenSize snNum = ScreenDimensions.GetScreenSize();
            if (snNum == ScreenDimensions.ScreenSize.SML)
            {
                aSize = aSize - 2;
            }
            else if (snNum == ScreenDimensions.ScreenSize.LAP)
            {
                aSize = aSize - 1;
            }
            else if (snNum == ScreenDimensions.ScreenSize.LRG)
            {
                aSize = aSize + 1;
            }

            if (aSize < 0)
                aSize = 0;
            if (aSize > 7)
                aSize = 7;

            // Each case looks the font up by ContentName, so the answer is null for any name
            // InitFonts did not add or whose font did not load.
            switch (aSize)
            {
                case 0: return GetFont("Arial10Bold");
                case 1: return GetFont("Arial12Bold");
                case 2: return GetFont("Arial14Bold");
                case 3: return GetFont("Arial18Bold");
                case 4: return GetFont("Arial24Bold");
                case 5: return GetFont("Arial36Bold");
                case 6: return GetFont("Arial48Bold");
                default: return GetFont("Arial72Bold");
            }
        }

        //-----------------------------------------
        // SetDerived:
        //  Resurrect derived stuff from a deserialized SpriteFontList.
        // NOTE: xna SpriteFont objects (ie: SpriteFontValue member) cannot be serialized
        //  because SpriteFont is not marked as 'serializable', so each
        //  item's derived state is restored here after deserialization.
        //----------------------------------------
        public void SetDerived()
        {
            foreach (SpriteFontItem item in mTheList)
            {
                // Items restored from XML get no default font here, unlike InitFonts, which passes
                // the first loaded font.
                item.SetDerived(null);
            }
        }

        //-----------------------------------------
        // GetContentName:
        //  Get the specified content name, e.g.: Consolas10
        //-----------------------------------------
        public SpriteFontItem GetContentName(string aName)
        {
            // Same search as FindContentName but answers the item itself, or null when no name
            // matches.
            for (int i = 0; i < mTheList.Count; i++)
            {
                SpriteFontItem fdti = mTheList[i];
                if (fdti.ContentName == aName)
                    return fdti;
            }
            return (null);
        }

        //-----------------------------------------
        // GetFont:
        //  Get the FontValue for a SpriteFontItem found
        //   by its ContentName or if not found return null.
        //-----------------------------------------
        public SpriteFont GetFont(string aName)
        {
            for (int i = 0; i < mTheList.Count; i++)
            {
                SpriteFontItem fdti = mTheList[i];
                if (fdti.ContentName == aName)
                    return fdti.SpriteFontValue;
            }
            return (null);
        }

        //-----------------------------------------
        // GetDefaultFont:
        //   Find the first SpriteFontItem in the list
        //   with a non-null SpriteFontValue.
        //-----------------------------------------
        public SpriteFontItem GetDefaultFont()
        {
            if (GetCount() < 1)
                return (null);
            // List order decides the default: after InitFonts this is the first entry whose font
            // loaded, and after ReadFile it depends on SetDerived having restored each font.
            for (int i = 0; i < GetCount(); i++)
            {
                SpriteFontItem fdti = mTheList[i];
                if (fdti.SpriteFontValue != null)
                    return fdti;
            }
            return (null);
        }

    }
}
