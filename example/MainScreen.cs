/*
 * Builds the main screen's items in its constructor and decides what a click on each of them does.
 * The constructor makes plain textures through the game and fills a drop menu with two lists. It
 * also makes two text buttons (the second disabled), a picture button, a fifteen-line select box
 * and a status bar, and loads them with the menu bar last. GetMouseArea gives the menu bar the
 * first claim on the mouse before falling back to the base search. HandleMouseClick picks its
 * action by the item's GetDerivedType string: menu commands go back to the game's DoCommand, and
 * other clicks are reported through Say.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MidaRo.BribeVan.Example
{
    /// <summary>
    /// The game's main screen: a drop menu bar, two buttons (one disabled), a picture button, a
    /// scrolling list with check boxes and a status bar. Clicks the library leaves to its caller
    /// are handled here.
    /// </summary>
    public class MainScreen : BaseScreen
    {
        /// <summary>
        /// Used both to make textures and to carry out menu commands.
        /// </summary>
        private ExampleGame mGame;
        private DropMenuBar mBar;
        /// <summary>
        /// Say writes to this, so it has to exist before the first Say call in the constructor.
        /// </summary>
        private StatusBar mStatus;

        public MainScreen(ExampleGame aGame, Texture2D aBack, SpriteFont aTitleFont, SpriteFont aFont, SpriteFont aListFont)
        {
            mGame = aGame;
            int width = ScreenDimensions.mClientWidth;
            LoadUnder(new Title(aTitleFont, width, 60, "BribeVan example", Color.DarkBlue), aBack);

            Texture2D border = aGame.Solid(Color.Black);
            Texture2D wheat = aGame.Solid(Color.Wheat);
            Texture2D blue = aGame.Solid(Color.SteelBlue);
            Texture2D gray = aGame.Solid(Color.Gray);

            mBar = new DropMenuBar("menu", border, wheat, aFont, Color.Black, width);
            // The list heads carry an empty command. The entries carry the strings DoCommand
            // checks for, such as "quit", "help" and "about".
            DropMenuList file = new DropMenuList(new DropMenuItem("File", "", true));
            file.AddItem(new DropMenuItem("New game", "new game", true));
            file.AddItem(new DropMenuItem("Save", "save", true));
            file.AddItem(new DropMenuItem("Quit", "quit", true));
            DropMenuList help = new DropMenuList(new DropMenuItem("Help", "", true));
            help.AddItem(new DropMenuItem("Instructions", "help", true));
            help.AddItem(new DropMenuItem("About", "about", true));
            mBar.AddItem(file);
            mBar.AddItem(help);
            mBar.Propagate();
            // "Save" is identified by its command string, not by its label.
            mBar.MakeCommandActive("save", false);

            MyButton play = new MyButton("play", new Vector2(100, 160), border, blue, gray,
                                         aFont, Color.White, Color.Yellow, "Play");
            MyButton load = new MyButton("load", new Vector2(100, 230), border, blue, gray,
                                         aFont, Color.White, Color.Yellow, "Load game (disabled)");
            load.SetDisabled(true);

            // Two frames side by side: normal, then highlighted.
            Texture2D frames = aGame.MakeTexture(320, 48, (x, y) =>
                (x % 160 < 4 || x % 160 > 155 || y < 4 || y > 43) ? Color.Black : (x < 160 ? Color.SeaGreen : Color.Gold));
            // Each frame is 160 wide, with a 4-pixel black border. For example, x = 200 gives 200
            // % 160 = 40, inside the border, and because x >= 160 it is the Gold second frame.
            MyImageButton picture = new MyImageButton("picture", new Vector2(100, 300), frames, "Buttons.xml");

            SelectBox box = new SelectBox("levels", Arrow(true), Arrow(false), 2, CheckBox(), aListFont,
                                          Color.Black, Color.Gray, new Rectangle(width / 2, 140, 400, 330));
            // Level 4 is the only one labelled "(locked)" and given false as the third argument.
            // Every other level gets true.
            for (int i = 1; i <= 15; i++)
                box.AddNewItem("Level " + i + (i == 4 ? " (locked)" : ""), false, i != 4);
            // Laid out once, after all fifteen entries have been added.
            box.PlacePieces();

            mStatus = new StatusBar("status", border, wheat, aFont, Color.Black, "",
                                    ScreenDimensions.mClientHeight, width);
            // Safe to call now that mStatus exists.
            Say("Ready");

            // The bar comes last, so its open lists are drawn over the other items.
            LoadSurfaces(new List<SurfaceItem> { play, load, picture, box, mStatus, mBar });
        }

        private MyImageButton Arrow(bool aUp)
        {
            // A triangle in each 24x24 frame, darker normal and brighter highlighted.
            Texture2D tx = mGame.MakeTexture(48, 24, (x, y) =>
            {
                // The down arrow counts rows from the bottom, which flips the triangle.
                int row = aUp ? y : 23 - y;
                // A pixel is filled when its distance from column 12 is at most half its row. On
                // row 10 that is 5, so columns 7 to 17 of the frame are filled, and row 0 fills
                // only the tip at 12. Pixels outside the triangle are transparent.
                return (System.Math.Abs(x % 24 - 12) <= row / 2) ? (x < 24 ? Color.DarkSlateGray : Color.OrangeRed) : Color.Transparent;
            });
            return new MyImageButton(aUp ? "up" : "down", Vector2.Zero, tx, "Arrows.xml");
        }

        private MyImageButton CheckBox()
        {
            // An empty box, then a filled one for a checked entry.
            Texture2D tx = mGame.MakeTexture(40, 20, (x, y) =>
                (x % 20 < 2 || x % 20 > 17 || y < 2 || y > 17) ? Color.Black
                : (x >= 20 && x % 20 > 4 && x % 20 < 15 && y > 4 && y < 15) ? Color.DarkGreen : Color.White);
            // The frames are 20 by 20 with a 2-pixel black border. Only the second frame has a
            // DarkGreen square from 5 to 14 inside it. For example, (30,10) is DarkGreen and
            // (10,10) is White.
            return new MyImageButton("check", Vector2.Zero, tx, "CheckBox.xml");
        }

        public void Say(string aText)
        {
            // Status text is always black.
            mStatus.SetText(aText, Color.Black);
        }

        public override SurfaceItem GetMouseArea(MouseState aMouseState, out int newX, out int newY)
        {
            // An open drop list lies below the bar's own area, so the bar is asked first.
            mBar.GetMouseArea(aMouseState, out newX, out newY);
            // INVALID means the bar claims nothing. Otherwise the bar is returned with its own
            // sub-position. The base search below then overwrites both out values.
            if (newX != DropMenuBar.INVALID)
                return mBar;
            return base.GetMouseArea(aMouseState, out newX, out newY);
        }

        public override void HandleMouseClick(SurfaceItem aCurrentArea, int aCurrentX, int aCurrentY)
        {
            // Null when the mouse is over no item.
            if (aCurrentArea == null)
                return;

            switch (aCurrentArea.GetDerivedType())
            {
                case "DropMenuBar":
                    // Null means no command at that spot, and then nothing happens.
                    string command = mBar.GetCommand(aCurrentX, aCurrentY);
                    if (command != null)
                    {
                        // Cleared before DoCommand runs, because DoCommand may switch screens.
                        mBar.ClearAllExisting();
                        mGame.DoCommand(command);
                    }
                    break;

                case "MyButton":
                    MyButton button = (MyButton)aCurrentArea;
                    // A click on a disabled button is ignored.
                    if (!button.IsDisabled)
                        Say("Clicked " + button.Text);
                    break;

                case "MyImageButton":
                    Say("Clicked the picture button");
                    break;

                case "SelectBox":
                    SelectBox box = (SelectBox)aCurrentArea;
                    // A negative index, such as the one an arrow click gives, leaves the status
                    // bar unchanged.
                    int idx = box.MouseClick(aCurrentX);
                    if (idx >= 0)
                        Say("Checked " + box.GetItem(idx).Desc);
                    break;
            }
        }
    }
}
