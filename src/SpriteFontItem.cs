/*
 * Describes a font by name, content asset, size and boldness, and resolves it to a SpriteFont.
 * SetDerived loads "Fonts\" plus the content name through the ContentManager. Every Set path and
 * Reset end with that call, and it falls back to a caller-supplied default when loading throws.
 * ToXML and FromXML round-trip the public descriptive properties. The ContentManager and the
 * loaded font are not carried through, so a deserialized item needs Set with a ContentManager to
 * get a font again.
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
    public class SpriteFontItem {
        public static string CLASS_NAME = typeof(SpriteFontItem).ToString();
        private static NLog.Logger logger 
            = NLog.LogManager.GetCurrentClassLogger();

        // Members:

        private ContentManager mCM;
        private string mFontName;           // Requested font name
        private string mContentName;
            // SetDerived(...) will set mSpriteFont as side effect,
            //   possibly pointing it to the default font if mContentName
            //   fails to load

        private int mSize;
        private bool mIsBold;

        private SpriteFont mSpriteFont;      // Spritefont to draw

        // Public Properties:

        public string FontName {
            get { return mFontName; }
            set { mFontName = value; }
        }

        public string ContentName {
            get { return mContentName; }
            set { mContentName = value; }
        }

        public int SizeValue {
            get { return mSize; }
            set { mSize = value; }
        }
        public bool IsBold {
            get { return mIsBold; }
            set { mIsBold = value; }
        }
        /// <summary>
        /// The loaded font is left out of XML output, so FromXML returns an item with no font.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SpriteFont SpriteFontValue {
            get { return mSpriteFont; }
            set { mSpriteFont = value; }
        }


        //
        //   Public Constructors:
        // 

        public SpriteFontItem() {
            // The parameterless constructor is also the one XmlSerializer uses. Through Reset it
            // leaves both the ContentManager and the font null.
            Reset();
        }


        public SpriteFontItem(
            ContentManager aCM,
            string         aContentName,
            string         aName,
            int            aSize,
            bool           aIsBold,
            SpriteFont     aDefaultFont
        ) {
            Set(aCM, aContentName, aName, aSize, aIsBold, aDefaultFont);
        }


        public SpriteFontItem( SpriteFontItem aItem ) {
            Set(aItem);
        }



        //
        //   Public Methods:
        //

        // Reset
        public void Reset() {
            mCM = null;
            mFontName = "black";
            mContentName = "";
            mSize = 10;
            mIsBold = false;
            // mCM is null here, so Load throws and the catch assigns the null default. Each Reset
            // therefore logs one Info message and leaves no font.
            SetDerived(null);
        }

        public void Set(
            ContentManager aCM,
            string         aContentName,
            string         aName,
            int            aSize,
            bool           aIsBold,
            SpriteFont     aDefaultFont
        ) {
            mCM = aCM;
            mFontName = aName;
            mContentName = aContentName;
            mSize = aSize;
            mIsBold = aIsBold;
            // SetDerived runs after all fields are assigned, because it reads mCM and
            // mContentName.
            SetDerived(aDefaultFont);
        }

        public void Set(SpriteFontItem from) {
            mCM = from.mCM;
            mFontName  = from.mFontName;
            mContentName = from.mContentName;
            mSize      = from.mSize;
            mIsBold    = from.mIsBold;
            // The source's current font is the fallback. A copy whose reload fails still draws
            // with the same font as its source.
            SetDerived(from.mSpriteFont);
        }

        public void SetDerived(SpriteFont aDefaultFont) {

            // mCM may be null (above) 
            try {
                // A null mCM throws here and lands in the catch like a missing asset. An empty
                // content name asks for "Fonts\" alone.
                mSpriteFont = mCM.Load<SpriteFont>("Fonts\\" + mContentName);
            }
            catch (Exception) {
                logger.Info(CLASS_NAME
                    + ".SetDerived: Can't load '" + mContentName
                    + "', setting mSpriteFont to default");
                // Any load failure lands here. The default may itself be null, leaving the item
                // without a font.
                mSpriteFont = aDefaultFont;
            }
        }

        public override string ToString() {
            // Only whether a font is loaded is reported, not which one.
            string ss = (mSpriteFont != null) ? "(set)" : "(null)";
            return "Name='" + mFontName
                + "', Content='" + mContentName + "'"
                + ", F.Size=" + mSize
                + ", IsBold=" + mIsBold
                + ", SpriteFont=" + ss
                ;
        }

        public void Logit(string indent, string hdr, NLog.LogLevel lvl) {
            string ss = (mSpriteFont != null) ? "(set)" : "(null)";
            logger.Log(lvl, indent + hdr + " Name='" + mFontName 
                + "', Content='" + mContentName + "'"
                + ", Size=" + mSize
                + ", IsBold=" + mIsBold
                + ", SpriteFont=" + ss
                );
        }
        public void LogitL(string indent, string hdr, NLog.LogLevel lvl) {
            // LogitL is the short form: name, content and size only.
            logger.Log(lvl, indent + hdr + " Name='" + mFontName
                + "', Content='" + mContentName + "'"
                + ", Size=" + mSize
                );
        }

        //
        //   XML Serialization/Deserialization:
        //      SEE: http://www.codeproject.com/KB/XML/serializingobjects.aspx


        public string ToXML() {
            try {

                XmlSerializer xs;
                // Any failure is logged and rethrown wrapped, with the original as the inner
                // exception.
                xs = new XmlSerializer(typeof(SpriteFontItem));

                StringWriter sw;
                sw = new StringWriter();
                xs.Serialize(sw, this);
                string stemp = sw.ToString();
                return stemp;
            }
            catch (Exception eee) {
                logger.Error(CLASS_NAME + ".ToXML: Exception '" + eee + "'");
                throw new Exception(CLASS_NAME + ".ToXML", eee); // Forward
            }
        }
        // {end ToXML}


        public SpriteFontItem FromXML(string xml) {
            // Null or empty input returns null. This instance is not modified. mCM has no public
            // accessor and is not serialized, so the result has a null ContentManager and a null
            // font.
            SpriteFontItem dtemp = null;
            // Now, convert from XML back into object:
            if ((xml != null) && (xml.Length > 0)) {
                try {
                    // Can't fully reconstitute: mSpriteFont
                    XmlSerializer xs;
                    xs = new XmlSerializer(typeof(SpriteFontItem));
                    dtemp = (SpriteFontItem)xs.Deserialize(new StringReader(xml));
                }
                catch (Exception eee) {
                    logger.Error(CLASS_NAME + ".FromXML: Got exception '" + eee + "'");
                    throw new Exception(CLASS_NAME + ".FromXML", eee); // Forward
                }
            } // {end if have data}

            return dtemp;
        }
        // {end FromXML}


    } // { Endclass SpriteFontItem }

}
