/*
 * Holds a named screen rectangle and supports copying, hit-testing, logging at a chosen depth, and
 * round-tripping through XML text or files. WriteFile goes through ToXML. ReadFile reads the whole
 * file, parses it with FromXML and copies the result into this instance with Set. The static
 * helpers search a list by name or by exact rectangle. ListLogitDetailToString logs a list by
 * asking each item for its own LogitDetailToString text one depth shallower.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using NLog;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MidaRo.QuadaTor;

namespace MidaRo.BribeVan
{
    [Serializable]
    public class SurfaceItem    // frame box or text area that scales
    {
        /// <summary>
        /// Type name that GetDerivedType reports in ToString and log text for instances whose class
        /// doesn't override it.
        /// </summary>
        public static string CLASS_NAME = typeof(SurfaceItem).Name;

        /// <summary>
        /// One logger shared by every instance and by the static list helpers; its enabled level
        /// decides whether the log strings are built at all.
        /// </summary>
        protected static Logger logger = LogManager.GetCurrentClassLogger();

        protected string mName;
        protected Rectangle mScreenArea;

        // C# calls these things Properties

        public string NameValue { get { return mName; } set { mName = value; } }
        /// <summary>
        /// XmlSerializer writes public read/write properties, so these two properties, not the
        /// protected fields, are what ToXML emits and FromXML fills in.
        /// </summary>
        public Rectangle ScreenAreaValue { get { return mScreenArea; } set { mScreenArea = value; } }

        // constructors/destruct

        public SurfaceItem()
        {
            // XmlSerializer needs this parameterless constructor to build items in FromXML; Reset
            // gives an empty name and an all-zero rectangle.
            Reset();
        }

        public SurfaceItem(string aName, Rectangle aScreenArea)
        {
            Set(aName, aScreenArea);
        }

        public SurfaceItem(SurfaceItem aItem)
        {
            // A null aItem makes Set throw a NullReferenceException.
            Set(aItem);
        }

        public void Reset()
        {
            mName = "";
            mScreenArea = new Rectangle();
        }

        public void Set(string aName, Rectangle aScreenArea)
        {
            Reset();

            mName = aName;
            mScreenArea = new Rectangle(aScreenArea.X, aScreenArea.Y, aScreenArea.Width, aScreenArea.Height);
        }

        public void Set(SurfaceItem aFrom)
        {
            Reset();

            mName = aFrom.mName;
            mScreenArea = new Rectangle(aFrom.mScreenArea.X, aFrom.mScreenArea.Y, aFrom.mScreenArea.Width, aFrom.mScreenArea.Height);
        }

        // toString
        public static string ToStringP(SurfaceItem aValue)
        {
            // Lets callers print a possibly null item without checking first.
            if (aValue == null) return "null";
            return aValue.ToString();
        }
        public override string ToString()
        {
            // GetDerivedType is virtual, so a subclass's name appears here, e.g. "mName='box',
            // DerivedType='SurfaceItem', mScreenArea= [...]".
            return "mName='" + mName + "', " +
                   "DerivedType='" + GetDerivedType() + "', " +
                   "mScreenArea= [" +
                   mScreenArea.ToString() +
                   "]";
        }

        // logit

        public void Logit(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // When the level is filtered out, the detail string is empty and the empty string is
            // still passed to the logger.
            string msg = LogitDetailToString(aLevel, aIndent, aHeader, aDepth);
            logger.Log(aLevel, msg);
        }

        public string LogitDetailToString(LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            // Skipping the string building when the level is disabled keeps the cost of logging
            // near zero.
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel)) return "";

            StringBuilder sb = new StringBuilder();

            // CHILDLESS gives one line with no trailing newline. Every other depth gives the same
            // multi-line block, and the depth appears only in its header.
            if (aDepth == IdLibrary.LogDocDepth.CHILDLESS)
            {
                sb.Append(aIndent + aHeader + " " + ToString());
                return sb.ToString();
            }

            sb.AppendLine(aIndent + aHeader + " SurfaceItem (" + aDepth + "):");
            sb.AppendLine(aIndent + "    mName='" + mName + "', DerivedType='" + GetDerivedType() + "'");
            sb.AppendLine(aIndent + "    mScreenArea='" + mScreenArea.ToString() + "'");
            sb.AppendLine(aIndent + "    End of SurfaceItem");

            return sb.ToString();
        }

        // serialization

        public String ToXML()
        {
            try
            {
                XmlSerializer itmSerializer = new XmlSerializer(typeof(SurfaceItem));

                using (StringWriter stream = new IdLibrary.Utf8StringWriter())
                {
                    itmSerializer.Serialize(stream, this);
                    return stream.ToString();
                }

            }
            catch (Exception ex)
            {
                logger.Error("ToXML: Exception '" + ex + "'");
                // Wraps the failure with the message "ToXML" and keeps the real cause as the inner
                // exception; WriteFile catches it.
                throw new Exception("ToXML", ex);
            }
        }

        /// <summary>
        /// Doesn't touch this instance; it returns a new item, and ReadFile copies that item in
        /// with Set.
        /// </summary>
        public SurfaceItem FromXML(String xml)
        {
            SurfaceItem itm = null;
            // Null or empty input returns null without parsing.
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    XmlSerializer itmSerializer = new XmlSerializer(typeof(SurfaceItem));
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    // With DTDs prohibited, a document that contains a DOCTYPE makes the reader
                    // throw an XmlException, which is rethrown wrapped as "FromXML".
                    settings.XmlResolver = null;
                    using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
                    {
                        itm = (SurfaceItem)itmSerializer.Deserialize(reader);
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("FromXML: Got exception '" + ex + "'");
                    throw new Exception("FromXML", ex);
                }
            }

            return itm;
        }

        public bool WriteFile(string fileName)
        {
            try
            {
                // Any serialization or file error lands in the catch below, is logged at Info
                // level and turns into a false result.
                string xml = ToXML();
                using StreamWriter sw = new StreamWriter(fileName);
                sw.Write(xml);

                sw.Close();
            }
            catch (Exception ex)
            {
                logger.Info("WriteFile: Got exception '" + ex + "'");
                return false;
            }

            return true;
        }

        public bool ReadFile(string fileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fileName); 
                String xml = sr.ReadToEnd();
                sr.Close();

                // If FromXML throws, this instance is left unchanged. An empty file instead makes
                // FromXML return null, and Set(null) then resets this instance before it throws,
                // so the method returns false with the name empty and the rectangle zeroed.
                SurfaceItem itm = FromXML(xml);

                Set(itm);
            }
            catch (Exception ex)
            {
                logger.Info("ReadFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }

        public bool CoordinatesWithinArea(int aX, int aY)
        {
            // XNA's Contains includes the left and top edges but excludes the right and bottom,
            // e.g. for (10,10,100,50) the point (10,10) is inside but (110,10) is not.
            return mScreenArea.Contains(aX, aY);
        }

        public virtual string GetDerivedType()
        {
            return CLASS_NAME;
        }

        // utlties
        public static int FindName(List<SurfaceItem> aList, string aValue)
        {
            // Returns the index of the first item whose name is equal by string ==, or -1 when
            // there is none. A null list or a null entry throws.
            for (int i = 0; i < aList.Count; i++)
            {
                SurfaceItem si = aList[i];
                if (si.NameValue == aValue) return i;
            }
            return -1;
        }

        public static SurfaceItem GetName(List<SurfaceItem> aList, string aValue)
        {
            foreach (SurfaceItem si in aList)
            {
                // Same search as FindName but returns the item itself, or null when no name
                // matches.
                if (si.NameValue == aValue) return si;
            }
            return null;
        }

        public static int FindScreenArea(List<SurfaceItem> aList, Rectangle aValue)
        {
            for (int i = 0; i < aList.Count; i++)
            {
                SurfaceItem si = aList[i];
                // Rectangle equality compares all four of X, Y, Width and Height, so a match
                // requires an identical area.
                if (si.ScreenAreaValue == aValue) return i;
            }
            return -1;
        }

        public static SurfaceItem GetScreenArea(List<SurfaceItem> aList, Rectangle aValue)
        {
            foreach (SurfaceItem si in aList)
            {
                if (si.ScreenAreaValue == aValue) return si;
            }
            return null;
        }

        // SurfaceList

        public static string ListToString(List<SurfaceItem> aList)
        {
            // Reports only the count, and tolerates a null list.
            return "aList= " + ((aList == null) ? "null" : "(Cnt=" + aList.Count + ")");
        }

        public static void ListLogit(List<SurfaceItem> aList, LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            string msg = ListLogitDetailToString(aList, aLevel, aIndent, aHeader, aDepth);
            logger.Log(aLevel, msg);
        }

        public static string ListLogitDetailToString(List<SurfaceItem> aList, LogLevel aLevel, string aIndent, string aHeader, IdLibrary.LogDocDepth aDepth)
        {
            if (!IdLibrary.WithinLoggerLevel(logger, aLevel)) return "";

            StringBuilder sb = new StringBuilder();

            // CHILDLESS logs just the header and count, with none of the items.
            if (aDepth == IdLibrary.LogDocDepth.CHILDLESS)
            {
                sb.Append(aIndent + aHeader + " SurfaceList. item count=" + aList.Count + ":");
                return sb.ToString();
            }

            // The leading blank line makes the block start on its own line after the logger's
            // prefix.
            sb.AppendLine();
            sb.AppendLine(aIndent + aHeader + " SurfaceList. item count=" + aList.Count + " (" + aDepth + "):");

            for (int i = 0; i < aList.Count; i++)
            {
                string msg;

                // Each item is logged one level shallower than the list. An item treats every
                // depth other than CHILDLESS alike but for the depth named in its header.
                switch (aDepth)
                {
                    case IdLibrary.LogDocDepth.THIS_ONLY:
                        msg = aList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:",
                                                           IdLibrary.LogDocDepth.CHILDLESS);
                        break;

                    case IdLibrary.LogDocDepth.ONE_DEEP:
                        msg = aList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:",
                                                           IdLibrary.LogDocDepth.THIS_ONLY);
                        break;

                    case IdLibrary.LogDocDepth.TWO_DEEP:
                        msg = aList[i].LogitDetailToString(aLevel, aIndent + "    ", "[" + i + "]:",
                                                           IdLibrary.LogDocDepth.ONE_DEEP);
                        break;

                    // CHILDLESS has already returned above, so this catches only other depth
                    // values; each item is then logged as the text "unknown".
                    default: msg = "unknown"; break;
                }

                sb.AppendLine(msg);
            }

            // No trailing newline, matching the single-line CHILDLESS form.
            sb.Append(aIndent + "    End of SurfaceList");
            return sb.ToString();
        }
    }
}
