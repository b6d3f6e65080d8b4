using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using MidaRo.BribeVan;

namespace MidaRo.BribeVan.Tests
{
    /// <summary>
    /// What the tests need in place of a window: a font that measures every character as 10x20,
    /// a texture object that is never drawn, and mouse positions.
    /// </summary>
    static class Fakes
    {
        public static readonly SpriteFont Font = MakeFont();

        static SpriteFont MakeFont()
        {
            var bounds = new List<Rectangle>();
            var cropping = new List<Rectangle>();
            var chars = new List<char>();
            var kerning = new List<Vector3>();
            for (char c = ' '; c <= '~'; c++)
            {
                bounds.Add(new Rectangle(0, 0, 10, 20));
                cropping.Add(new Rectangle(0, 0, 10, 20));
                chars.Add(c);
                kerning.Add(new Vector3(0, 10, 0));
            }
            return new SpriteFont(null, bounds, cropping, chars, 20, 0, kerning, '?');
        }

        /// <summary>A Texture2D that no GraphicsDevice backs: only for telling textures apart.</summary>
        public static Texture2D Texture()
        {
            var tx = (Texture2D)RuntimeHelpers.GetUninitializedObject(typeof(Texture2D));
            System.GC.SuppressFinalize(tx);
            return tx;
        }

        public static MouseState Mouse(int x, int y)
        {
            return new MouseState(x, y, 0, ButtonState.Released, ButtonState.Released,
                                  ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        /// <summary>The fonts a help list asks for, each falling back to the test font.</summary>
        public static SpriteFontList Fonts(params string[] aContentNames)
        {
            var fonts = new SpriteFontList();
            foreach (string name in aContentNames)
                fonts.AddItem(new SpriteFontItem(null, name, "Arial", 14, true, Font));
            return fonts;
        }
    }
}
