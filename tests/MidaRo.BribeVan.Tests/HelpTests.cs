/*
 * Builds help lists in memory, writes each to a temporary file and reads it back with test fonts
 * and textures, then checks what returned. The checks cover the default background taken from the
 * palette, each item's colour, font, texture and position, and, on an instruction screen, where
 * items land and how clicking a link changes the page. The classes' own self-checks are also run.
 */
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using MidaRo.ScLib;
using Xunit;

namespace MidaRo.BribeVan.Tests
{
    public class HelpTests
    {
        /// <summary>
        /// Every item gets font size 14, and null for the last two arguments.
        /// </summary>
        static PageItem Item(int aOver, int aDown, string aLink, string aColor, string aText, string aImage = "")
        {
            return new PageItem(aOver, aDown, aLink, 14, aColor, aText, aImage, null, null);
        }

        static HelpPage Page(string aName, params PageItem[] aItems)
        {
            var page = new HelpPage();
            page.Name = aName;
            foreach (PageItem pi in aItems)
                page.AddItem(pi);
            return page;
        }

        /// <summary>Writes the list and reads it back as a game does, with fonts and textures.</summary>
        static HelpList WriteAndRead(HelpList aList, TextureList aTextures)
        {
            string file = Path.GetTempFileName();
            Assert.True(aList.WriteFile(file));
            var read = new HelpList();
            // Both content names given here resolve to the test font, so any font the reader looks
            // up is Fakes.Font.
            Assert.True(read.ReadFile(file, Fakes.Fonts("Arial12", "Arial14Bold"), aTextures));
            File.Delete(file);
            return read;
        }

        [Fact]
        public void HelpListComesBackWithPaletteFontsColoursAndTextures()
        {
            var list = new HelpList();
            list.DeftFontSize = 14;
            list.ColorListValue.AddItem(new ColorItem("tan", 210, 180, 140));
            list.AddItem(Page("one", Item(5, 7, "", "RED", "red text", "pic"),
                                     Item(PageItem.CUR_COORD, 9, "", "nosuch", "plain", "nopic")));
            Texture2D pic = Fakes.Texture();
            var textures = new TextureList();
            textures.AddItem("pic", pic);

            HelpList read = WriteAndRead(list, textures);

            // The list's only palette entry, tan, is expected back as the default background
            // colour.
            Assert.Equal(new Color(210, 180, 140), read.DeftBackC);
            Assert.Same(Fakes.Font, read.DeftFont);
            PageItem red = read.GetItem(0).GetItem(0);
            PageItem plain = read.GetItem(0).GetItem(1);
            Assert.Equal(Color.Red, red.FontColor);
            // An unknown colour name, "nosuch", is expected to read back as black, and the unknown
            // image name "nopic" as no texture.
            Assert.Equal(Color.Black, plain.FontColor);
            Assert.Same(pic, red.ImageTx);
            Assert.Null(plain.ImageTx);
            Assert.Same(Fakes.Font, plain.Font);
            Assert.Equal(new Vector2(5, 7), red.ItemLoc);
            // CUR_COORD is expected to stay in Over as a marker after reading, not as a resolved
            // position.
            Assert.Equal(PageItem.CUR_COORD, plain.Over);
        }

        class Screen : InstrucScreen
        {
            public Screen() : base(null, "Help", Fakes.Font, Fakes.Font, Color.Black, Color.Black, null) { }
            /// <summary>
            /// Exposes the protected title so the test can see which page is showing.
            /// </summary>
            public string TitleText { get { return mTitle.TitleString; } }
        }

        [Fact]
        public void InstrucScreenPlacesItemsAndFollowsLinks()
        {
            var list = new HelpList();
            list.DeftFontSize = 14;
            list.AddItem(Page("one",
                Item(PageItem.TITLE, PageItem.TITLE, "", "black", "Help One"),
                Item(PageItem.CENTER_COORD, PageItem.START_COORD, "two", "blue", "Centered"),
                Item(40, 200, "two", "blue", "Explicit"),
                Item(PageItem.CUR_COORD, PageItem.START_COORD, "two", "blue", "Next"),
                Item(PageItem.TOP_INSET, PageItem.TOP_INSET, "two", "blue", "Top"),
                Item(PageItem.BOTTOM_INSET, PageItem.BOTTOM_INSET, "two", "blue", "Bottom")));
            list.AddItem(Page("two",
                Item(PageItem.TITLE, PageItem.TITLE, "", "black", "Help Two"),
                Item(100, 100, "one", "blue", "Back")));
            var screen = new Screen();
            int newX, newY;
            // Before any page is shown the mouse is over no link.
            Assert.Null(screen.GetMouseArea(Fakes.Mouse(1, 1), out newX, out newY));
            screen.EnterScreen(WriteAndRead(list, new TextureList()));
            Assert.Equal("Help One", screen.TitleText);

            int w = ScreenDimensions.mClientWidth, h = ScreenDimensions.mClientHeight;
            // Text is 10 a character and 20 high; "strt" moves 30 down from 100 on a new line.
            int[,] where = { { 0, 0 }, { (w - 80) / 2, 130 }, { 40, 200 }, { 40, 230 },
                             { 20, 10 }, { w - 60 - 20, h - 20 - 10 } };
            // Index 0 is the title and is skipped; for item i, the point one pixel inside its
            // top-left corner must hit the links surface with newX equal to i, so link areas are
            // numbered in page order from 1. For example "Centered" is 8 characters, 80 wide, so
            // x=(w-80)/2; "Bottom" is 60 wide, so it sits 20 from the right and 10 from the
            // bottom: (w-80, h-30).
            for (int i = 1; i < 6; i++)
            {
                SurfaceItem area = screen.GetMouseArea(Fakes.Mouse(where[i, 0] + 1, where[i, 1] + 1), out newX, out newY);
                Assert.Equal(InstrucScreen.LINKS_SURFACE, area.NameValue);
                Assert.Equal(i, newX);
            }

            SurfaceItem link = screen.GetMouseArea(Fakes.Mouse(where[5, 0] + 1, where[5, 1] + 1), out newX, out newY);
            // Clicking "Bottom", whose link is "two", must switch the screen to page two.
            screen.HandleMouseClick(link, newX, newY);
            Assert.Equal("Help Two", screen.TitleText);
            // After the switch the old spot holds no link, and page two's only link, at (100,100),
            // is numbered 1.
            Assert.Null(screen.GetMouseArea(Fakes.Mouse(where[5, 0] + 1, where[5, 1] + 1), out newX, out newY));
            Assert.NotNull(screen.GetMouseArea(Fakes.Mouse(101, 101), out newX, out newY));
            Assert.Equal(1, newX);
        }

        [Fact]
        public void SelfChecksPass()
        {
            // Both Tester methods are static and must return true.
            Assert.True(HelpPage.Tester());
            Assert.True(HelpList.Tester());
        }
    }
}
