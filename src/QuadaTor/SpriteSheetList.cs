using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;

using NLog;

namespace MidaRo.QuadaTor
{
    /// <summary>
    /// The frames of one sprite sheet: a rectangle a frame, in the order they are drawn, kept in
    /// an XML file.
    /// </summary>
    [Serializable]
    public class SpriteSheetList
    {
        public static string CLASS_NAME = typeof(SpriteSheetList).Name;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private string mFileName;
        private List<Rectangle> mTheList;

        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }

        public List<Rectangle> TheList
        {
            get { return mTheList; }
            set { mTheList = value; }
        }

        public SpriteSheetList()
        {
            Reset();
        }

        public void Reset()
        {
            mFileName = "";
            mTheList = new List<Rectangle>();
        }

        public void AddItem(Rectangle item)
        {
            mTheList.Add(item);
        }

        public int GetCount()
        {
            return mTheList.Count;
        }

        public Rectangle GetItem(int idx)
        {
            return mTheList[idx];
        }

        /// <summary>
        /// Reads the frames from the file and sets FileName to it; on failure logs and returns false
        /// with this list unchanged.
        /// </summary>
        public bool ReadFile(string fileName)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SpriteSheetList));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                SpriteSheetList from;
                using (XmlReader reader = XmlReader.Create(fileName, settings))
                {
                    from = (SpriteSheetList)serializer.Deserialize(reader);
                }
                mTheList = new List<Rectangle>(from.mTheList);
                mFileName = fileName;
            }
            catch (Exception ex)
            {
                logger.Error(CLASS_NAME + ".ReadFile: Got exception '" + ex + "'");
                return false;
            }
            return true;
        }
    }
}
