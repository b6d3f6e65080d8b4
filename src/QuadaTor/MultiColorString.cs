using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MidaRo.QuadaTor
{
    /// <summary>
    /// A string drawn in three consecutive parts: its first third (by characters) in the left
    /// colour, its last third in the right colour and the rest in the centre colour. The whole
    /// lies where a one-colour DrawString from the same location would put it.
    /// </summary>
    public class MultiColorString
    {
        public static string CLASS_NAME = typeof(MultiColorString).Name;

        private Vector2 mLoc;
        private string mText;
        private Color mLColor;
        private Color mCColor;
        private Color mRColor;
        private SpriteFont mFont;

        public MultiColorString()
        {
            Reset();
        }

        public MultiColorString(Vector2 aLoc, string aText, Color aLColor, Color aCColor, Color aRColor, SpriteFont aFont)
        {
            Set(aLoc, aText, aLColor, aCColor, aRColor, aFont);
        }

        public void Reset()
        {
            Set(Vector2.Zero, "", Color.Black, Color.Black, Color.Black, null);
        }

        public void Set(Vector2 aLoc, string aText, Color aLColor, Color aCColor, Color aRColor, SpriteFont aFont)
        {
            mLoc = aLoc;
            mText = aText;
            mLColor = aLColor;
            mCColor = aCColor;
            mRColor = aRColor;
            mFont = aFont;
        }

        public void Draw(GameTime gameTime, SpriteBatch aSpriteBatch)
        {
            // An empty string (the default) draws nothing.
            if (mFont == null || mText == null || mText.Length < 1)
                return;

            int third = mText.Length / 3;
            string left = mText.Substring(0, third);
            string center = mText.Substring(third, mText.Length - 2 * third);
            string right = mText.Substring(mText.Length - third);

            // Each part starts where the text before it ends, measured from the whole prefix.
            aSpriteBatch.DrawString(mFont, left, mLoc, mLColor);
            aSpriteBatch.DrawString(mFont, center, new Vector2(mLoc.X + mFont.MeasureString(left).X, mLoc.Y), mCColor);
            aSpriteBatch.DrawString(mFont, right, new Vector2(mLoc.X + mFont.MeasureString(left + center).X, mLoc.Y), mRColor);
        }
    }
}
