/*
 * A palette of ColorItem entries with range-checked index access, a first-match name search and
 * two log dumps. The copy constructor builds new items from each source's name and channels, so
 * the copies' colours are rebuilt rather than shared.
 */
using System;
using System.Collections.Generic;

using NLog;

namespace MidaRo.ScLib
{
    /// <summary>
    /// A palette of named colours, stored in XML with the list that holds it.
    /// </summary>
    [Serializable]
    public class ColorList
    {
        /// <summary>
        /// Uses ToString, which gives the namespace-qualified name "MidaRo.ScLib.ColorList", not
        /// the bare name.
        /// </summary>
        public static string CLASS_NAME = typeof(ColorList).ToString();
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private List<ColorItem> mTheList;

        public List<ColorItem> TheList
        {
            get { return mTheList; }
            set { mTheList = value; }
        }

        public ColorList()
        {
            mTheList = new List<ColorItem>();
        }

        /// <summary>
        /// Copies every item, so the two lists share none.
        /// </summary>
        public ColorList(ColorList aList)
        {
            mTheList = new List<ColorItem>();
            foreach (ColorItem ci in aList.mTheList)
            {
                // The new item's ColorValue comes from Red, Green and Blue, not from the source
                // item's ColorValue.
                mTheList.Add(new ColorItem(ci.Name, ci.Red, ci.Green, ci.Blue));
            }
        }

        public void AddItem(ColorItem item)
        {
            mTheList.Add(item);
        }

        public int GetCount()
        {
            return mTheList.Count;
        }

        public ColorItem GetItem(int idx)
        {
            // An out-of-range index gives null instead of throwing, so callers must check the
            // result.
            if (idx < 0 || idx >= mTheList.Count)
                return null;
            return mTheList[idx];
        }

        /// <summary>
        /// Index of the first item whose Name matches exactly, or -1.
        /// </summary>
        public int FindName(string aName)
        {
            for (int i = 0; i < mTheList.Count; i++)
            {
                // The comparison is ordinal and case-sensitive. With duplicate names, the earliest
                // wins.
                if (mTheList[i].Name == aName)
                    return i;
            }
            return -1;
        }

        public void Logit(string indent, string hdr, LogLevel lvl)
        {
            // Logit writes a header, one line for each item and a closing line. LogitL writes only
            // the header with the count.
            logger.Log(lvl, indent + hdr + " ColorList: item count=" + mTheList.Count + ":");
            for (int i = 0; i < mTheList.Count; i++)
            {
                logger.Log(lvl, indent + "  [" + i + "]: " + mTheList[i].ToString());
            }
            logger.Log(lvl, indent + "End of ColorList");
        }

        public void LogitL(string indent, string hdr, LogLevel lvl)
        {
            logger.Log(lvl, indent + hdr + " ColorList: item count=" + mTheList.Count);
        }
    }
}
