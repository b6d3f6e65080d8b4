/*
 * Draws a title centered horizontally in a client width at a given y. It is drawn either as one
 * colored string or as a three-colored MultiColorString. Each Load method measures the text with
 * the font, computes the left x and records in mTitleType which kind it loaded. Draw switches on
 * that type, so only the latest successful load is drawn, and a failed load leaves nothing drawn.
 * Each constructor calls Reset before loading, so a failure there also leaves NONE.
 */
using System;
using NLog;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

using MidaRo.QuadaTor;


namespace MidaRo.BribeVan
{
    public class Title
    {
        /// <summary>
        /// Draw does nothing for NONE.
        /// </summary>
        public enum TitleType
        {
            SINGLE,
            TRIPLE,
            NONE,
        }

        public static string CLASS_NAME = typeof(Title).Name;

        protected static Logger logger = LogManager.GetCurrentClassLogger();

        private MultiColorString mMultiColorTitle;
        /// <summary>
        /// Selects which of the stored fields Draw uses; fields of the other kind may still hold
        /// stale values.
        /// </summary>
        private TitleType mTitleType;
        private String mSingleTitleString;
        private Vector2 mSingleTitleLoc;
        private Color mSingleTitleColor;
        private SpriteFont mSingleTitleFont;

        public string TitleString
        {
            // Set only by LoadSingleTitle; after Reset or a triple load it holds "" or the earlier
            // single title.
            get { return mSingleTitleString; }
        }

        public Title()
        {
            Reset();
        }
        public Title(SpriteFont aTitleFont, int aClientWidth, int aY,
                      String aTitle, Color aLColor, Color aCColor, Color aRColor)
        {
            Reset();
            LoadTriTitle(aTitleFont, aClientWidth, aY, aTitle,
                          aLColor, aCColor, aRColor);
        }
        public Title(SpriteFont aTitleFont, int aClientWidth, int aY,
                      String aTitle, Color aColor)
        {
            Reset();
            LoadSingleTitle(aTitleFont, aClientWidth, aY, aTitle,
                             aColor);
        }


        public void Reset()
        {
            mMultiColorTitle = new MultiColorString();
            mTitleType = TitleType.NONE;

            mSingleTitleLoc = new Vector2();
            mSingleTitleString = "";
            mSingleTitleColor = Color.Black;
            mSingleTitleFont = null;
        }


        public bool LoadTriTitle(SpriteFont aTitleFont,
                                  int aClientWidth, int aY,
                                  String aTitle, Color aLColor, Color aCColor, Color aRColor)
        {
            try
            {
                Vector2 titleSize = aTitleFont.MeasureString(aTitle);
                // Example: client width 800 and text width 301 give (800-301)/2 = 249.5, truncated
                // to 249. Text wider than the client yields a negative x.
                int centerX = (int)((aClientWidth - titleSize.X) / 2);
                mMultiColorTitle = new MultiColorString(
                                            new Vector2(centerX, aY),
                                            aTitle, aLColor, aCColor, aRColor, aTitleFont);
                mTitleType = TitleType.TRIPLE;
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("LoadTriTitle: Title '" + aTitle + "' got ex: " + ex);
                // Setting NONE also hides any title loaded earlier.
                mTitleType = TitleType.NONE;
                return false;
            }
        }

        public bool LoadSingleTitle(SpriteFont aTitleFont,
                                     int aClientWidth, int aY,
                                     String aTitle, Color aColor)
        {
            try
            {
                Vector2 titleSize = aTitleFont.MeasureString(aTitle);
                int centerX = (int)((aClientWidth - titleSize.X) / 2);

                mSingleTitleColor = aColor;
                mSingleTitleFont = aTitleFont;
                mSingleTitleLoc = new Vector2(centerX, aY);
                mSingleTitleString = aTitle;
                mTitleType = TitleType.SINGLE;
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("LoadSingleTitle: Title '" + aTitle + "' got ex: " + ex);
                mTitleType = TitleType.NONE;
                return false;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch aSpriteBatch)
        {
            switch (mTitleType)
            {
                case TitleType.TRIPLE:
                    mMultiColorTitle.Draw(gameTime, aSpriteBatch);
                    break;
                case TitleType.SINGLE:
                    // aSpriteBatch must be between Begin and End, as SpriteBatch.DrawString
                    // requires.
                    aSpriteBatch.DrawString(mSingleTitleFont, mSingleTitleString,
                                             mSingleTitleLoc, mSingleTitleColor);
                    break;
            }
        }
    }
}
