/*
 * Runs a small game that moves among three screens, with exactly one, held in mScreen, receiving
 * input and drawing. LoadContent builds the fonts, one-colour textures and the screens, reads the
 * help list, and starts on the main screen. Each Update asks the current screen which item and
 * sub-position lie under the mouse, and tells it only when that changes. A new left press either
 * leaves the About screen or goes to the current screen's click handler. Menu commands come back
 * from the main screen through DoCommand, which switches screens or exits, and Draw hands the
 * whole client area to the current screen.
 */
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MidaRo.BribeVan.Example
{
    /// <summary>
    /// A short game that uses the library as a game would: a main screen with the controls, an
    /// About screen and a Help screen. Every picture is a plain placeholder texture made here.
    /// </summary>
    public class ExampleGame : Game
    {
        private GraphicsDeviceManager mGraphics;
        private SpriteBatch mSpriteBatch;
        private SpriteFontList mFonts = new SpriteFontList();
        private HelpList mHelpList = new HelpList();

        private MainScreen mMain;
        private AboutScreen mAbout;
        private InstrucScreen mHelp;
        /// <summary>
        /// The screen that Update and Draw use. It is assigned only in SetScreen, so the remembered
        /// mouse area is reset every time it changes.
        /// </summary>
        private BaseScreen mScreen;

        // Where the mouse was last: the item, and the sub-position GetMouseArea gave in it.
        private SurfaceItem mArea;
        private int mX;
        private int mY;
        /// <summary>
        /// The previous frame's mouse state. Update compares it with the current one so that a held
        /// button counts as a single click.
        /// </summary>
        private MouseState mLastMouse;

        public ExampleGame()
        {
            mGraphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void Initialize()
        {
            // Set up before base.Initialize, which goes on to call LoadContent, because
            // MainScreen's constructor reads ScreenDimensions' client width and height.
            ScreenDimensions.InitDisplay(mGraphics);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            mSpriteBatch = new SpriteBatch(GraphicsDevice);
            mFonts.InitFonts(Content);
            SpriteFont titleFont = mFonts.GetArialBoldFont(5);
            SpriteFont textFont = mFonts.GetArialBoldFont(3);
            Texture2D back = Solid(new Color(238, 222, 190));

            // The main screen gets this game so that it can make textures and send menu commands
            // back through DoCommand.
            mMain = new MainScreen(this, back, titleFont, textFont, mFonts.GetConsolasBoldFont(3));
            mAbout = new AboutScreen(back, "BribeVan Example", "Placeholder art, made in code. Click or press Esc to go back.",
                                     mFonts.GetArialBoldFont(7), textFont, Color.DarkBlue, Color.DarkRed, Color.Black);
            mHelp = new InstrucScreen(back, "Help", titleFont, textFont, Color.DarkBlue, Color.Black,
                                      Solid(Color.White));

            TextureList textures = new TextureList();
            // A checkerboard of 16-pixel squares. Pixel (20,3) gives 1 + 0 = 1, which is odd, so
            // it is Gold. Pixel (20,20) gives 2, so it is DarkGreen. It is added under "logo"
            // before the help file is read.
            textures.AddItem("logo", MakeTexture(128, 64, (x, y) => ((x / 16 + y / 16) % 2 == 0) ? Color.DarkGreen : Color.Gold));
            mHelpList.ReadFile(Path.Combine("XML", "Help.xml"), mFonts, textures);

            SetScreen(mMain);
        }

        /// <summary>
        /// A texture whose pixel (x, y) is aColorAt(x, y).
        /// </summary>
        public Texture2D MakeTexture(int aWidth, int aHeight, Func<int, int, Color> aColorAt)
        {
            // Pixels are stored row by row, as SetData expects. In a 128-wide texture, (5,2) lands
            // at 2 * 128 + 5 = 261.
            Color[] data = new Color[aWidth * aHeight];
            for (int y = 0; y < aHeight; y++)
                for (int x = 0; x < aWidth; x++)
                    data[y * aWidth + x] = aColorAt(x, y);
            Texture2D tx = new Texture2D(GraphicsDevice, aWidth, aHeight);
            tx.SetData(data);
            return tx;
        }

        public Texture2D Solid(Color aColor)
        {
            return MakeTexture(1, 1, (x, y) => aColor);
        }

        /// <summary>
        /// Carries out a menu command.
        /// </summary>
        public void DoCommand(string aCommand)
        {
            switch (aCommand)
            {
                case "about": SetScreen(mAbout); break;
                case "help":
                    // The help screen receives the help list every time it is entered, before it
                    // becomes current.
                    mHelp.EnterScreen(mHelpList);
                    SetScreen(mHelp);
                    break;
                case "quit": Exit(); break;
                // Any other command, such as "new game", is only reported on the main screen's
                // status bar.
                default: mMain.Say("Menu: " + aCommand); break;
            }
        }

        private void SetScreen(BaseScreen aScreen)
        {
            mScreen = aScreen;
            // Forgetting the old area keeps the next Update from passing an item of the previous
            // screen to the new screen's ClearExisting.
            mArea = null;
        }

        protected override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            int x, y;
            SurfaceItem area = mScreen.GetMouseArea(mouse, out x, out y);
            // The old position is cleared before the new one is set, and only when the item or
            // sub-position actually changes, not on every frame.
            if (area != mArea || x != mX || y != mY)
            {
                mScreen.ClearExisting(mArea, mX, mY);
                mScreen.NewMouseLoc(area, x, y);
                mArea = area;
                mX = x;
                mY = y;
            }

            // A click is a press on this frame after a release on the last one.
            if (mouse.LeftButton == ButtonState.Pressed && mLastMouse.LeftButton == ButtonState.Released)
            {
                // On the About screen any click goes back, and the click is not passed to that
                // screen.
                if (mScreen == mAbout)
                    SetScreen(mMain);
                else
                    mScreen.HandleMouseClick(area, x, y);
            }
            mLastMouse = mouse;

            // Escape is checked as held, not as pressed. Once the main screen is current the test
            // fails, so holding the key does nothing more.
            if (Keyboard.GetState().IsKeyDown(Keys.Escape) && mScreen != mMain)
                SetScreen(mMain);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            mSpriteBatch.Begin();
            mScreen.Draw(gameTime, mSpriteBatch, ScreenDimensions.mClientArea);
            mSpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
