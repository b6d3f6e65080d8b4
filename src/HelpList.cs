/*
 * HelpList keeps an ordered list of help pages together with a colour palette and default
 * background colour, text colour and font size, and saves and loads all of it as XML. WriteFile
 * calls Compress on each page, then serializes the list with ToXML and writes the text to disk.
 * ReadFile reverses this: it parses the file with FromXML and rebuilds the colours, fonts and
 * textures that XML does not hold with SetDerived, then copies the result into this instance with
 * Set. The Color and SpriteFont values are marked XmlIgnore, so the only source for them after
 * loading is SetDerived.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using NLog;
using MidaRo.ScLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace MidaRo.BribeVan
{

    /// <summary>
    /// XmlSerializer writes only public read/write properties: ColorListValue, TheList,
    /// DeftBackColor, DeftTextColor, DeftFontSize and CurIdx. It builds instances through the
    /// public parameterless constructor.
    /// </summary>
    [Serializable()]
    public class HelpList
    {

        ColorList mColorList;
        List<HelpPage> mTheList;
        /// <summary>
        /// Palette names for the default colours, and the size used to pick the default font; these
        /// persist in XML.
        /// </summary>
        string mDeftBackColor;
        string mDeftTextColor;
        int mDeftFontSize;
        /// <summary>
        /// Derived from the palette names and the font size by SetColorFont; these are not saved
        /// and are null or Black until they are derived.
        /// </summary>
        Color mDeftBackC;
        Color mDeftTextC;
        SpriteFont mDeftFont;
        /// <summary>
        /// Stored and saved as is; no member here checks it against the page count.
        /// </summary>
        int mCurIdx;

        /// <summary>
        /// Holds the full type name, "MidaRo.BribeVan.HelpList", used as a log prefix.
        /// </summary>
        public static string CLASS_NAME = typeof(HelpList).ToString();
        static private Logger logger = LogManager.GetCurrentClassLogger();

        // PageItem's position codes under the names InstrucScreen lays pages out by.
        public const int nCURRENT_COORD_AND_ADVANCE = PageItem.START_COORD;
        public const int nCURRENT_COORD = PageItem.CUR_COORD;
        public const int nCENTER_COORD = PageItem.CENTER_COORD;
        public const int nMARGIN_UP_COORD = PageItem.TOP_INSET;
        public const int nMARGIN_DOWN_COORD = PageItem.BOTTOM_INSET;
        public const int nCENTER_TITLE_COORD = PageItem.TITLE;
        public const int nMARGIN = 10;

        // Properties
        public ColorList ColorListValue
        {
            set { mColorList = value; }
            get { return mColorList; }
        }
        public List<HelpPage> TheList
        {
            set { mTheList = value; }
            get { return mTheList; }
        }
        public string DeftBackColor
        {
            set { mDeftBackColor = value; }
            get { return mDeftBackColor; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Color DeftBackC
        {
            set { mDeftBackC = value; }
            get { return mDeftBackC; }
        }
        public string DeftTextColor
        {
            set { mDeftTextColor = value; }
            get { return mDeftTextColor; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public Color DeftTextC
        {
            set { mDeftTextC = value; }
            get { return mDeftTextC; }
        }
        public int DeftFontSize
        {
            set { mDeftFontSize = value; }
            get { return mDeftFontSize; }
        }
        [System.Xml.Serialization.XmlIgnore]
        public SpriteFont DeftFont
        {
            set { mDeftFont = value; }
            get { return mDeftFont; }
        }
        public int CurIdx
        {
            set { mCurIdx = value; }
            get { return mCurIdx; }
        }

        public HelpList()
        {
            // Gives an empty page list, a new palette, "tan" background, "black" text, font size 0
            // and index 0, then derives values with no font or texture lists.
            Reset();
        }
        public HelpList(HelpList aList)
        {
            // Reads aList's private fields directly, so a null aList throws a
            // NullReferenceException.
            Set(aList);
        }

        public void AddItem(HelpPage item)
        {
            mTheList.Add(item);
        }

        public int GetCount()
        {
            return mTheList.Count;
        }

        public HelpPage GetItem(int idx)
        {
            // Out-of-range indexes return null instead of throwing.
            if ((idx < 0) || (idx >= mTheList.Count))
                return null;
            return mTheList[idx];
        }

        public bool RemoveAt(int aIdx)
        {
            // An out-of-range index leaves the list unchanged and reports false.
            if ((aIdx < 0) || (aIdx >= mTheList.Count)) {
                return false;
            }
            mTheList.RemoveAt(aIdx);
            return true;
        }

        public int FindColor(string aColor)
        {
            // Linear search with exact, case-sensitive string equality; returns the first matching
            // palette index, or -1.
            for (int i = 0; i < mColorList.GetCount(); i++) {
                ColorItem ci = mColorList.GetItem(i);
                if (ci.Name == aColor)
                    return i;
            }
            return -1;
        }

        public int FindLink(string aLink)
        {
            // Returns the index of the first page whose Name equals aLink exactly, or -1 if none
            // matches.
            for (int i = 0; i < mTheList.Count; i++) {
                if (mTheList[i].Name == aLink) {
                    return i;
                }
            }
            return -1;
        }

        // Overrides Object.ToString()        
        public override string ToString()
        {
            string pageCnt = "null";
            string colCnt = "null";
            string result;

            // Null counts print as "null" so ToString works on a partly built list.
            if (mTheList != null) {
                pageCnt = mTheList.Count().ToString();
            }
            if (mColorList != null) {
                colCnt = mColorList.GetCount().ToString();
            }


            result = "HelpList cnt=" + pageCnt + ", ColorList cnt=" + colCnt +
              ", DeftBackColor='" + mDeftBackColor + "', DeftTextColor='" + mDeftTextColor + "', DeftFontSize="
              + mDeftFontSize + ", CurIdx=" + mCurIdx;
            return result;

        }

        // For debugging
        public void Logit(string indent, string hdr, LogLevel lvl)
        {
            logger.Log(lvl, indent + hdr + " HelpList:");
            logger.Log(lvl, indent + "DeftBackColor='" + mDeftBackColor +
              "', DeftTextColor='" + mDeftTextColor + "', DeftFontSize=" +
              mDeftFontSize + ", CurIdx=" + mCurIdx);

            if (mColorList != null) {
                mColorList.Logit(indent, "", lvl);
            }
            else {
                logger.Log(lvl, indent + "  ColorList is null");
            }
            logger.Log(lvl, indent + "HelpPages: item count=" + mTheList.Count() + ":");
            for (int i = 0; i < mTheList.Count(); i++) {
                mTheList[i].Logit(indent + "  ", "[" + i + "]:", lvl);
            }
            logger.Log(lvl, indent + "End of HelpList");
        }
        public void LogitL(string indent, string hdr, LogLevel lvl)
        {
            // An empty hdr is dropped so the line does not start with a stray space.
            if (hdr == "")
                logger.Log(lvl, indent + "HelpList:");
            else
                logger.Log(lvl, indent + hdr + " HelpList:");
            logger.Log(lvl, indent + "DeftBackColor='" + mDeftBackColor +
              "', DeftTextColor='" + mDeftTextColor + "', DeftFontSize=" +
              mDeftFontSize + ", CurIdx=" + mCurIdx);

            if (mColorList != null) {
                mColorList.LogitL(indent, "", lvl);
            }
            else {
                logger.Log(lvl, indent + "ColorList is null", lvl);
            }
            logger.Log(lvl, indent + "HelpPages: item count=" + mTheList.Count() + ":");
            for (int i = 0; i < mTheList.Count(); i++) {
                mTheList[i].LogitL(indent + "  ", "[" + i + "]:", lvl);
            }
            logger.Log(lvl, indent + "End of HelpList");

        }
        public string ToXML()
        {
            try {
                MemoryStream ms = new MemoryStream();
                XmlSerializer s = new XmlSerializer(typeof(HelpList));
                // The writer sits on the MemoryStream, so the serialized bytes are collected in
                // memory and decoded to a string afterward.
                XmlTextWriter xw = new XmlTextWriter(ms, Encoding.UTF8);
                xw.Formatting = Formatting.Indented;
                xw.Indentation = 2;
                s.Serialize(xw, this);
                ms = (MemoryStream)xw.BaseStream;
                string result = UTF8ByteArrayToString(ms.ToArray());
                return result;
            }
            catch (Exception e) {
                logger.Error("HelpList.ToXML: Exception '" + e + "'");
                // The failure is logged, then rethrown wrapped; WriteFile catches it and reports
                // false.
                throw new System.Exception("HelpList_ToXML", e);
            }

        }
        private static String UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String result = encoding.GetString(characters);
            return result;
        }

        public HelpList FromXML(string xml)
        {
            // Null or empty input returns null without parsing. The parsed list is a new object,
            // and this instance is left unchanged.
            HelpList result = null;
            if ((xml != null) && (xml.Length > 0)) {
                try {
                    XmlSerializer s = new XmlSerializer(typeof(HelpList));
                    result = (HelpList)s.Deserialize(new StringReader(xml));
                }
                catch (Exception e) {
                    logger.Error("HelpList.FromXML: Got exception '" + e + "'");
                    throw new System.Exception("HelpList_FromXML", e);
                }
            }
            return result;
        }

        // Returns true if succesful 
        public bool WriteFile(string fileName)
        {
            string text;
            try {
                // Each page is compressed before serialization, so pages are saved in that state
                // and must be derived again after loading.
                for (int i = 0; i < mTheList.Count; i++) {
                    mTheList[i].Compress();
                }
                text = ToXML();
                using StreamWriter writer = new StreamWriter(fileName);
                writer.Write(text);
                writer.Close();
            }
            catch (Exception e) {
                logger.Error(CLASS_NAME + ".WriteFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        // Returns true if successful
        // Do not pass in fonts to only set the textures
        public bool ReadFile(string fileName, SpriteFontList aFontList, TextureList aTextureList)
        {
            // An empty file makes FromXML return null, so hl.SetDerived throws and ReadFile
            // returns false.
            StreamReader reader;
            string text;
            HelpList hl;
            try {
                reader = new StreamReader(fileName);
                text = reader.ReadToEnd();
                reader.Close();
                hl = FromXML(text);
                // Derivation runs on the parsed copy first, because Set copies the default colours
                // and font reference straight across. Set runs last, so a failure at any earlier
                // step leaves this list as it was.
                hl.SetDerived(aFontList, aTextureList);
                Set(hl);
            }
            catch (Exception e) {
                logger.Error(CLASS_NAME + ".ReadFile: Got exception '" + e + "'");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds sample items, a three-colour palette, pages and lists, checks FindColor hits and
        /// misses, and round-trips through helplist.xml in the working directory. It returns false
        /// at the first failed step.
        /// </summary>
        public static bool Tester()
        {
            PageItem pi1 = new PageItem(5, 7, "link1", 12, "green",
              "text1", "image1", null, null);
            PageItem pi2 = new PageItem(15, 7, "link2", 14, "green",
              "text2", "image2", null, null);
            PageItem pi3 = new PageItem(25, 7, "link3", 16, "green",
              "text3", "image3", null, null);

            ColorList cl = new ColorList();
            cl.AddItem(new ColorItem("red", 255, 0, 0));
            cl.AddItem(new ColorItem("green", 0, 255, 0));
            cl.AddItem(new ColorItem("blue", 0, 0, 255));

            logger.Info("");
            HelpPage hp1 = new HelpPage();
            logger.Info(CLASS_NAME + ".Tester:2: empty hp1='" + hp1.ToString() + "'");

            HelpPage hp2 = new HelpPage();
            hp2.AddItem(pi1);
            hp2.AddItem(pi2);
            hp2.AddItem(pi3);
            hp2.Logit("  ", CLASS_NAME + ".Tester:3: pi2:", LogLevel.Info);

            HelpPage hp3 = new HelpPage(hp2);
            hp3.GetItem(0).Text = "CHanged text";
            hp3.Compress();
            hp3.LogitL("  ", CLASS_NAME + ".Tester:3.5: pi3:", LogLevel.Info);

            logger.Info("");
            HelpList gl1 = new HelpList();
            gl1.ColorListValue = cl;
            gl1.AddItem(hp1);
            gl1.Logit("  ", CLASS_NAME + ".Tester:4: 1 item list:", LogLevel.Info);
            logger.Info("");
            HelpList gl2 = new HelpList(gl1);
            gl2.AddItem(hp2);
            gl2.AddItem(hp3);
            logger.Info("  " + CLASS_NAME + ".Tester:4.5: 3 item list='" + gl2.ToString());

            logger.Info("");
            int idx = gl2.FindColor("blue");
            if (idx < 0) {
                logger.Info(CLASS_NAME + ".Tester: FindColor(blue) failed, returning false");
                return false;
            }
            int idx2 = gl2.FindColor("gold");
            if (idx2 >= 0) {
                logger.Error(CLASS_NAME + ".Tester: FindColor(gold) succeeded, returning false");
                return false;
            }
            Boolean flag = gl2.RemoveAt(idx);
            if (!flag) {
                logger.Error(CLASS_NAME + ".Tester: gl2.RemoveAt(" + idx + ") failed, returning false");
                return false;
            }
            gl2.LogitL("  ", CLASS_NAME + ".Tester:5: After remove, gl2:", LogLevel.Error);
            logger.Info("");

            if (!gl2.WriteFile("helplist.xml")) {
                logger.Error(CLASS_NAME + ".Tester:6: WriteFile(helplist.xml) failed, returning false");
                return false;
            }
            // Passing null font and texture lists makes SetColorFont set the default font to null
            // after reading.
            if (!gl1.ReadFile("helplist.xml", null, null)) {
                logger.Error(CLASS_NAME + ".Tester:7: ReadFile(helplist.xml) failed, returning false");
                return false;
            }
            gl1.Logit("  ", "After ReadFile:", LogLevel.Info);

            return true;
        }

        public Color GetColor(string aName)
        {
            // Names missing from the palette fall back to Color.Black. For example, "tan" gives
            // Black unless the palette holds an item named "tan".
            int idx = mColorList.FindName(aName);
            if (idx < 0)
                return Color.Black;
            else
                return mColorList.GetItem(idx).ColorValue;
        }

        private void Reset()
        {
            mColorList = new ColorList();
            mTheList = new List<HelpPage>();
            mDeftBackColor = "tan";
            mDeftTextColor = "black";
            mDeftFontSize = 0;
            mCurIdx = 0;
            // With null lists, no font is loaded; the colours come from whatever the new palette
            // holds.
            SetDerived(null, null);
        }
        private void Set(HelpList from)
        {
            // Pages go through the HelpPage copy constructor, and the palette through the
            // ColorList copy constructor, rather than sharing the source's list objects.
            mTheList = new List<HelpPage>();
            for (int i = 0; i < from.mTheList.Count; i++) {
                mTheList.Add(new HelpPage(from.mTheList[i]));
            }
            mColorList = new ColorList(from.mColorList);
            mDeftBackColor = from.mDeftBackColor;
            mDeftBackC = from.mDeftBackC;
            mDeftTextColor = from.mDeftTextColor;
            mDeftTextC = from.mDeftTextC;
            mDeftFontSize = from.mDeftFontSize;
            // The SpriteFont is assigned by reference, so both lists point at the same font
            // object.
            mDeftFont = from.mDeftFont;
            mCurIdx = from.mCurIdx;
        }

        private void SetDerived(SpriteFontList aFontList, TextureList aTextureList)
        {
            // The palette's colours are rebuilt first, since SetColorFont looks the defaults up
            // in it.
            for (int i = 0; i < mColorList.GetCount(); i++) {
                mColorList.GetItem(i).Uncompress();
            }
            SetColorFont(aFontList);

            // Pages are derived last, after the palette entries have been uncompressed, using the
            // same font and texture lists.
            foreach (HelpPage hp in mTheList) {
                hp.SetDerived(aFontList, aTextureList);
            }
        }
        private void SetColorFont(SpriteFontList aFontList)
        {
            mDeftBackC = GetColor(mDeftBackColor);
            mDeftTextC = GetColor(mDeftTextColor);
            if (aFontList != null) {
                // The bold variant is tried first, then the plain one. For example, DeftFontSize
                // 14 looks up "Arial14Bold" and then "Arial14".
                SpriteFontItem sfi = aFontList.GetContentName("Arial" + mDeftFontSize + "Bold");
                if (sfi == null)
                    sfi = aFontList.GetContentName("Arial" + mDeftFontSize);
                mDeftFont = sfi.SpriteFontValue;
            }
            else {
                mDeftFont = null;
            }
        }
    } // End of class HelpList
} // End of Namespace
