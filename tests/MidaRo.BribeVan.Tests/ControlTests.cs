/*
 * xUnit tests that drive the library's controls with fake textures, fonts and mouse states. A
 * shared helper builds a ten-entry select box whose arrow and check-box buttons use two-frame 16
 * by 16 sheets. The tests cover scrolling and check-box clicks through a BaseScreen, an image
 * button read from a sheet file, and write-then-read round trips for a button and a select box
 * through temporary files. They also cover highlighting under the mouse and status bar placement.
 */
using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework;

using MidaRo.QuadaTor;
using Xunit;

namespace MidaRo.BribeVan.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// Two 16 by 16 frames side by side, so each button is 16 by 16, which the layout numbers
        /// below depend on.
        /// </summary>
        static MyImageButton SheetButton(string aName)
        {
            var sheet = new SpriteSheetList();
            sheet.AddItem(new Rectangle(0, 0, 16, 16));
            sheet.AddItem(new Rectangle(16, 0, 16, 16));
            return new MyImageButton(aName, Vector2.Zero, Fakes.Texture(), sheet);
        }

        internal static SelectBox TenItemBox()
        {
            // The step argument of 1 is what the round-trip test later expects to read back from
            // Step.
            var box = new SelectBox("box", SheetButton("up"), SheetButton("down"), 1, SheetButton("check"),
                                    Fakes.Font, Color.Black, Color.Gray, new Rectangle(0, 0, 200, 200));
            for (int i = 0; i < 10; i++)
                box.AddNewItem("Item" + i, false, true);
            box.PlacePieces();
            return box;
        }

        [Fact]
        public void SelectBoxScrollsByItsArrowsAndChecksTheClickedEntry()
        {
            SelectBox box = TenItemBox();
            var screen = new BaseScreen();
            screen.LoadSurfaces(new List<SurfaceItem> { box });
            int newX, newY;

            // Arrows sit 40 in and 10 from the edges; 16-high frames and 20-high text give
            // 26-high lines from y=36, four of which fit.
            Assert.Same(box, screen.GetMouseArea(Fakes.Mouse(41, 175), out newX, out newY));
            // The down arrow sits 10 up from the bottom, spanning y 174 to 190 in a 200-high box,
            // so y = 175 is on it.
            Assert.Equal(SelectBox.DOWNARROW, newX);
            Assert.Equal(SelectBox.INVALID, box.MouseClick(newX));
            // One down click moves item 0 out of view and brings item 1 to the first line.
            Assert.True(box.GetItem(0).Rect.X < 0);
            Assert.Equal(36, box.GetItem(1).Rect.Y);

            screen.GetMouseArea(Fakes.Mouse(41, 11), out newX, out newY);
            Assert.Equal(SelectBox.UPARROW, newX);
            box.MouseClick(newX);
            // An up click undoes that one-line scroll.
            Assert.Equal(36, box.GetItem(0).Rect.Y);
            // Item 4, the fifth entry, does not fit in the four visible lines.
            Assert.True(box.GetItem(4).Rect.X < 0);

            // Item 1's check box: 5 in, centred in the line at y=62.
            screen.GetMouseArea(Fakes.Mouse(6, 68), out newX, out newY);
            // Item 1's line runs from 62 to 88. Its 16-high box, centred, spans y 67 to 83, and x
            // 5 to 21, so (6,68) is inside it. The sub-position reported is the item index.
            Assert.Equal(1, newX);
            Assert.Equal(1, box.MouseClick(newX));
            Assert.True(box.GetItem(1).CheckBox.IsHighlighted);
            // A second click on the same box gives INVALID.
            Assert.Equal(SelectBox.INVALID, box.MouseClick(newX));
        }

        [Fact]
        public void ImageButtonReadsItsSheetFileUnderXml()
        {
            var button = new MyImageButton("ok", new Vector2(30, 40), Fakes.Texture(), "TestSheet.xml");

            // The area comes from the first frame's 16 by 16 size, placed at (30,40).
            Assert.Equal(new Rectangle(30, 40, 16, 16), button.ScreenAreaValue);
            Assert.Equal(2, button.ImSprite.Sheet.GetCount());
            button.MoveTo(100, 100);
            // After MoveTo(100,100) the area spans 100 to 115 inclusive, so (115,115) is inside
            // and the old spot (35,45) no longer is.
            Assert.True(button.LocInButton(115, 115));
            Assert.False(button.LocInButton(35, 45));
        }

        [Fact]
        public void ButtonComesBackFromItsFile()
        {
            var button = new MyButton("go", new Vector2(10, 20), Fakes.Texture(), Fakes.Texture(), Fakes.Texture(),
                                      Fakes.Font, Color.Red, Color.Yellow, "Press");
            button.SetDisabled(true);
            string file = Path.GetTempFileName();

            Assert.True(button.WriteFile(file));
            var read = new MyButton();
            Assert.True(read.ReadFile(file));
            File.Delete(file);

            Assert.Equal("go", read.NameValue);
            Assert.Equal("Press", read.Text);
            Assert.Equal(new Rectangle(10, 20, 70, 30), read.ScreenAreaValue);
            Assert.Equal(Color.Red, read.TextColor);
            Assert.True(read.IsDisabled);
            // The font is not kept in the file, so it comes back null.
            Assert.Null(read.FontValue);
        }

        [Fact]
        public void SelectBoxComesBackFromItsFileWithArrowsAndItems()
        {
            SelectBox box = TenItemBox();
            box.GetItem(2).CheckBox.IsHighlighted = true;
            string file = Path.GetTempFileName();

            Assert.True(box.WriteFile(file));
            var read = new SelectBox();
            Assert.True(read.ReadFile(file));
            File.Delete(file);

            Assert.Equal(10, read.GetCount());
            Assert.Equal("Item3", read.GetItem(3).Desc);
            Assert.True(read.GetItem(2).CheckBox.IsHighlighted);
            Assert.Equal(2, read.CheckBox.ImSprite.Sheet.GetCount());
            Assert.Equal(1, read.Step);
            // The caller sets the font again before laying out and drawing.
            read.FontValue = Fakes.Font;
            read.PlacePieces();
            // After re-layout the rectangles match the original box's, so layout depends only on
            // the stored values plus the font.
            Assert.Equal(box.GetItem(3).Rect, read.GetItem(3).Rect);
            Assert.Equal(box.DownArrow.ScreenAreaValue, read.DownArrow.ScreenAreaValue);
        }

        [Fact]
        public void ButtonsLightUpUnderTheMouseAndStatusBarCentresItsText()
        {
            var play = new MyButton("play", new Vector2(10, 10), null, null, null, Fakes.Font, Color.White, Color.Yellow, "Play");
            var load = new MyButton("load", new Vector2(10, 60), null, null, null, Fakes.Font, Color.White, Color.Yellow, "Load");
            load.SetDisabled(true);
            // Textures are null here, since this test only checks positions and highlighting.
            var status = new StatusBar(null, null, Fakes.Font, Color.Black, "", 600, 800);
            var screen = new BaseScreen();
            screen.LoadSurfaces(new List<SurfaceItem> { play, load, status });
            int x, y;

            SurfaceItem area = screen.GetMouseArea(Fakes.Mouse(15, 15), out x, out y);
            screen.NewMouseLoc(area, x, y);
            Assert.True(play.IsHighlighted);
            screen.ClearExisting(area, x, y);
            // ClearExisting with the same area and position undoes the highlight that NewMouseLoc
            // set.
            Assert.False(play.IsHighlighted);
            // (15,65) is 5 in from load's corner, yet LocInButton is false because the button is
            // disabled.
            Assert.False(load.LocInButton(15, 65));

            // One line of text plus 10, across the bottom; text centred and 7 below the top.
            Assert.Equal(new Rectangle(0, 570, 800, 30), status.ScreenAreaValue);
            status.SetText("Clicked Play", Color.Red);
            // Centring across 800 at x = 340 leaves 120 for the text.
            Assert.Equal(new Vector2(340, 577), status.TextLoc);
        }
    }
}
