using System;
using System.Reflection;

using NLog;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MidaRo.BribeVan
{
    public class AboutScreen : BaseScreen
    {
        // const data
        public static string CLASS_NAME = typeof(AboutScreen).Name;

        // instance data
        private string mTitleText;
        private Vector2 mVersionLoc;
        private string mVersionString;
        private string mCopyrightText;
        private Vector2 mCopyrightLoc;

        private SpriteFont mMainFont;
        private Color mTextColor;

        private SpriteFont mTitleFont;
        private Color mTitleColor;

        public AboutScreen(Texture2D aBackTexture, string aTitle, string aCopyright, SpriteFont aTitleFont, SpriteFont aMainFont, Color aTitleColor, Color aTextColor)
        {
            // This runs after the base constructor has already made an empty surface list and a
            // default Title. The version is taken from the executable that started the process.
            Version version = Assembly.GetEntryAssembly().GetName().Version;
            mVersionString = "Version " + version.ToString();

            mMainFont = aMainFont;
            mTextColor = aTextColor;

            mTitleFont = aTitleFont;
            mTitleColor = aTitleColor;

            mTitleText = aTitle;
            mCopyrightText = aCopyright;

            // The title is laid out across ScreenDimensions.mClientWidth as it stands now, so
            // InitDisplay must run first or the 900-pixel default is used.
            Title title = new Title(aTitleFont, ScreenDimensions.mClientWidth, 50, mTitleText, mTitleColor);
            LoadUnder(title, aBackTexture);

            // The text is centred on the client width. With a 900-pixel client and a 300-pixel
            // string, xpos = (900 - 300) / 2 = 300. The cast truncates fractions, and text wider
            // than the client gives a negative x.
            int xpos = (int)((ScreenDimensions.mClientWidth - mMainFont.MeasureString(mVersionString).X) / 2);
            mVersionLoc = new Vector2(xpos, 200);

            xpos = (int)((ScreenDimensions.mClientWidth - mMainFont.MeasureString(mCopyrightText).X) / 2);
            mCopyrightLoc = new Vector2(xpos, 600);
        }

        public AboutScreen(Texture2D aBackTexture, string aTitle, string aCopyright, SpriteFont aTitleFont, SpriteFont aMainFont, Color aTitleColor, Color aTitle2Color, Color aTextColor)
        {
            Version version = Assembly.GetEntryAssembly().GetName().Version;
            mVersionString = "Version " + version.ToString();

            mMainFont = aMainFont;
            mTextColor = aTextColor;

            mTitleFont = aTitleFont;
            mTitleColor = aTitleColor;

            mTitleText = aTitle;
            mCopyrightText = aCopyright;

            // This differs from the first constructor only in the Title it builds, which also gets
            // aTitle2Color and 100 in place of 50.
            Title title = new Title(aTitleFont, ScreenDimensions.mClientWidth, 100, mTitleText, aTitle2Color, mTitleColor, aTitle2Color);
            LoadUnder(title, aBackTexture);

            int xpos = (int)((ScreenDimensions.mClientWidth - mMainFont.MeasureString(mVersionString).X) / 2);
            mVersionLoc = new Vector2(xpos, 200);

            xpos = (int)((ScreenDimensions.mClientWidth - mMainFont.MeasureString(mCopyrightText).X) / 2);
            mCopyrightLoc = new Vector2(xpos, 600);
        }

        public override void Draw(GameTime gameTime, SpriteBatch aSpriteBatch, Rectangle aClientArea)
        {
            DrawUnder(gameTime, aSpriteBatch, aClientArea);

            aSpriteBatch.DrawString(mMainFont, mVersionString, mVersionLoc, mTextColor);
            aSpriteBatch.DrawString(mMainFont, mCopyrightText, mCopyrightLoc, mTextColor);

            DrawSurfaces(gameTime, aSpriteBatch);
        }
    }
}
