/*
 * Checks font handling two ways: InitFonts runs against a content manager that records each asset
 * name and hands back the fixed-size test font, after which all eight Arial bold steps must give a
 * font, and one font item is written to XML and parsed back so its settings can be compared.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

using Xunit;

namespace MidaRo.BribeVan.Tests
{
    public class FontTests
    {
        /// <summary>Content whose every font loads as the test font, noting each name asked for.</summary>
        class FontContent : ContentManager
        {
            public List<string> Asked = new List<string>();
            public FontContent() : base(new GameServiceContainer()) { }
            /// <summary>
            /// Any type asked for gets the test font; the cast goes through object because an
            /// unconstrained T cannot be cast from SpriteFont directly, so it only works when T is
            /// SpriteFont.
            /// </summary>
            public override T Load<T>(string assetName)
            {
                Asked.Add(assetName);
                return (T)(object)Fakes.Font;
            }
        }

        [Fact]
        public void EveryArialBoldStepHasAFont()
        {
            var content = new FontContent();
            var fonts = new SpriteFontList();
            fonts.InitFonts(content);

            Assert.Contains("Fonts\\Arial10Bold", content.Asked);
            // Steps run from 0 to 7, so each of the eight steps must give a font.
            for (int step = 0; step < 8; step++)
                Assert.NotNull(fonts.GetArialBoldFont(step));
        }

        [Fact]
        public void FontItemKeepsItsSettingsThroughXml()
        {
            var item = new SpriteFontItem(null, "Consolas14Bold", "Consolas", 14, true, null);

            // FromXML is called on the original item, and it is the returned item that is checked.
            SpriteFontItem read = item.FromXML(item.ToXML());

            Assert.Equal("Consolas", read.FontName);
            Assert.Equal("Consolas14Bold", read.ContentName);
            Assert.Equal(14, read.SizeValue);
            Assert.True(read.IsBold);
        }
    }
}
