/*
 * Builds a drop menu bar with one list, "File", holding Open and Quit. On a BaseScreen, hovering
 * the header must expand the list and turn its header green, item rows must map to commands, a
 * deactivated command must give null, and clearing with the header index must collapse the list.
 * The second test writes the bar to a temporary file and reads it into an empty bar, then sets the
 * font and calls Propagate again before checking a mouse hit.
 */
using System.Collections.Generic;
using System.IO;

using Microsoft.Xna.Framework;

using Xunit;

namespace MidaRo.BribeVan.Tests
{
    public class MenuTests
    {
        // "File" is 40 wide and 20 high: its header is (0,0,60,30), its items 30 high from y=30.
        static DropMenuBar FileMenu()
        {
            var bar = new DropMenuBar("menu", Fakes.Texture(), Fakes.Texture(), Fakes.Font, Color.Black, 800);
            var file = new DropMenuList(new DropMenuItem("File", "", true));
            file.AddItem(new DropMenuItem("Open", "open", true));
            file.AddItem(new DropMenuItem("Quit", "quit", true));
            bar.AddItem(file);
            // Propagate runs once all lists are added, before any mouse lookup.
            bar.Propagate();
            return bar;
        }

        [Fact]
        public void MenuOpensUnderTheMouseOnAScreenAndGivesItsCommands()
        {
            DropMenuBar bar = FileMenu();
            var screen = new BaseScreen();
            screen.LoadSurfaces(new List<SurfaceItem> { bar });
            int x, y;

            // A mouse move is driven in the order GetMouseArea, ClearExisting, NewMouseLoc,
            // feeding each the area and indices found.
            SurfaceItem area = screen.GetMouseArea(Fakes.Mouse(5, 5), out x, out y);
            screen.ClearExisting(area, x, y);
            screen.NewMouseLoc(area, x, y);

            DropMenuList file = bar.GetItem(0);
            Assert.True(file.IsExpanded);
            Assert.Equal(Color.Green, file.Header.TextColor);

            // y=65 falls in the second item row: rows are 30 high from y=30, so 30–59 is Open
            // (index 0) and 60–89 is Quit (index 1).
            bar.GetMouseArea(Fakes.Mouse(5, 65), out x, out y);
            Assert.Equal(1, y);
            Assert.Equal("quit", bar.GetCommand(x, y));
            bar.MakeCommandActive("quit", false);
            Assert.Null(bar.GetCommand(x, y));

            // Passing HEADER as the row index is expected to collapse the open list.
            screen.ClearExisting(area, 0, DropMenuBar.HEADER);
            Assert.False(file.IsExpanded);
        }

        [Fact]
        public void MenuBarComesBackFromItsFileWithListsAndItems()
        {
            DropMenuBar bar = FileMenu();
            string file = Path.GetTempFileName();

            Assert.True(bar.WriteFile(file));
            var read = new DropMenuBar();
            Assert.True(read.ReadFile(file));
            File.Delete(file);

            Assert.Equal("File", read.GetItem(0).Header.Desc);
            Assert.Equal("quit", read.GetItem(0).GetItem(1).Command);
            // The font is not expected back from the file; it is set before Propagate.
            read.FontValue = Fakes.Font;
            read.Propagate();
            int x, y;
            read.GetMouseArea(Fakes.Mouse(5, 5), out x, out y);
            Assert.Equal(DropMenuBar.HEADER, y);
        }
    }
}
