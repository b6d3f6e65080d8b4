/*
 * Holds a texture, a list of frame rectangles and an upper-left point, and draws the chosen
 * frame's part of the texture at that point. The frame list is either passed in or read from an
 * XML sheet file, and a failed read throws. Width, Height and ScreenArea all come from the first
 * frame, so they need a sheet with at least one rectangle. Set also needs that when it centres the
 * sprite. The copy constructor shares the texture and the sheet object rather than duplicating
 * them.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MidaRo.QuadaTor
{
    /// <summary>
    /// One texture drawn a frame at a time, the frames given by a SpriteSheetList.
    /// </summary>
    [Serializable]
    public class GmMultiSprite
    {
        public static string CLASS_NAME = typeof(GmMultiSprite).Name;
        private Texture2D mTx;
        private SpriteSheetList mSheet;
        private Vector2 mUpLeftPoint;

        /// <summary>
        /// The texture is not written to XML, so after a read it is null until it is assigned.
        /// </summary>
        [XmlIgnore]
        public Texture2D Tx
        {
            get { return mTx; }
            set { mTx = value; }
        }

        public SpriteSheetList Sheet
        {
            get { return mSheet; }
            set { mSheet = value; }
        }

        public Vector2 UpLeftPoint
        {
            get { return mUpLeftPoint; }
            set { mUpLeftPoint = value; }
        }

        // Size of a frame: the sheet's first.
        public int Width { get { return mSheet.GetItem(0).Width; } }
        /// <summary>
        /// On an empty sheet both of these throw ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public int Height { get { return mSheet.GetItem(0).Height; } }

        public Rectangle ScreenArea
        {
            get { return new Rectangle((int)mUpLeftPoint.X, (int)mUpLeftPoint.Y, Width, Height); }
        }

        public GmMultiSprite()
        {
            mTx = null;
            // The default sheet is empty, so Width, Height and ScreenArea throw until a sheet with
            // frames is set.
            mSheet = new SpriteSheetList();
            mUpLeftPoint = Vector2.Zero;
        }

        /// <summary>
        /// Reads the frames from aSheetFile, a path with either separator.
        /// </summary>
        public GmMultiSprite(Vector2 aLoc, bool aIsCentered, Texture2D aTx, string aSheetFile)
        {
            SpriteSheetList sheet = new SpriteSheetList();
            // Backslashes become the platform separator, so "XML\Buttons.xml" also opens where '/'
            // is the separator.
            if (!sheet.ReadFile(aSheetFile.Replace('\\', Path.DirectorySeparatorChar)))
                throw new Exception(CLASS_NAME + ": can't read sheet file '" + aSheetFile + "'");
            Set(aLoc, aIsCentered, aTx, sheet);
        }

        public GmMultiSprite(Vector2 aLoc, bool aIsCentered, Texture2D aTx, SpriteSheetList aSheet)
        {
            Set(aLoc, aIsCentered, aTx, aSheet);
        }

        public GmMultiSprite(GmMultiSprite aSprite)
        {
            mTx = aSprite.mTx;
            // The sheet list is the same object, so adding a frame to one sprite's sheet shows up
            // in the other.
            mSheet = aSprite.mSheet;
            mUpLeftPoint = aSprite.mUpLeftPoint;
        }

        /// <summary>
        /// aIsCentered says whether aLoc is the sprite's centre or its upper-left corner.
        /// </summary>
        public void Set(Vector2 aLoc, bool aIsCentered, Texture2D aTx, SpriteSheetList aSheet)
        {
            mTx = aTx;
            mSheet = aSheet;
            mUpLeftPoint = aLoc;
            if (aIsCentered)
                mUpLeftPoint = new Vector2(aLoc.X - Width / 2, aLoc.Y - Height / 2);
        }

        public void Draw(SpriteBatch aSpriteBatch, int aFrame)
        {
            // A frame index outside the sheet throws. White leaves the texture's colours as they
            // are.
            aSpriteBatch.Draw(mTx, mUpLeftPoint, mSheet.GetItem(aFrame), Color.White);
        }

        public override string ToString()
        {
            string tx = (mTx != null) ? "(set)" : "(null)";
            return "GmMultiSprite: UpLeftPoint=" + mUpLeftPoint + ", Tx=" + tx +
                   ", Sheet='" + mSheet.FileName + "' cnt=" + mSheet.GetCount();
        }
    }
}
