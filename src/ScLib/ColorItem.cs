/*
 * Keeps a palette colour as a name and integer red, green and blue values, together with the XNA
 * Color built from them. Set rebuilds that Color. The individual property setters, which an XML
 * read uses, do not, so Uncompress has to follow any such change.
 */
using System;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;

namespace MidaRo.ScLib
{
    /// <summary>
    /// A named colour of a palette. The XML keeps the name and the red, green and blue values;
    /// Uncompress rebuilds ColorValue from them after a read.
    /// </summary>
    [Serializable]
    public class ColorItem
    {
        public static string CLASS_NAME = typeof(ColorItem).Name;

        private string mName;
        private int mRed;
        private int mGreen;
        private int mBlue;
        /// <summary>
        /// Derived from the three channels. It goes stale when Red, Green or Blue is set directly.
        /// </summary>
        private Color mColorValue;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        public int Red
        {
            get { return mRed; }
            set { mRed = value; }
        }
        public int Green
        {
            get { return mGreen; }
            set { mGreen = value; }
        }
        public int Blue
        {
            get { return mBlue; }
            set { mBlue = value; }
        }
        [XmlIgnore]
        public Color ColorValue
        {
            get { return mColorValue; }
            set { mColorValue = value; }
        }

        public ColorItem()
        {
            // The default is an empty name and black.
            Set("", 0, 0, 0);
        }

        public ColorItem(string aName, int aR, int aG, int aB)
        {
            Set(aName, aR, aG, aB);
        }

        public void Set(string aName, int aR, int aG, int aB)
        {
            mName = aName;
            mRed = aR;
            mGreen = aG;
            mBlue = aB;
            Uncompress();
        }

        public void Uncompress()
        {
            // XNA clamps each int channel to 0 to 255, so a stored Red of 300 draws as 255 while
            // Red still reads 300.
            mColorValue = new Color(mRed, mGreen, mBlue);
        }

        public override string ToString()
        {
            return "Name='" + mName + "', RGB=(" + mRed + "," + mGreen + "," + mBlue + ")";
        }
    }
}
