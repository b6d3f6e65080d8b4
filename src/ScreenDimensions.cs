/*
 * Holds screen measurements as static state shared across the program. InitDisplay sizes the back
 * buffer from the desktop display mode and records the client width, height and area.
 * GetScreenSize and PercentToClient then read those values. AboutScreen reads mClientWidth
 * directly, so InitDisplay has to run before such screens are built.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using NLog;

namespace MidaRo.BribeVan
{
    static public class ScreenDimensions
    {
        // const data
        static private Logger logger = LogManager.GetCurrentClassLogger();

        public enum ScreenSize { SML, LAP, MED, LRG, UNKNOWN };

        public const int SMALL_WIDTH = 1024;
        public const int SMALL_HEIGHT = 768;

        public const int LAP_WIDTH = 1700;
        public const int LAP_HEIGHT = 850;

        public const int LARGE_WIDTH = 3840;
        public const int LARGE_HEIGHT = 2400;

        // public data
        static public int mScreenWidth = 1024;
        /// <summary>
        /// These values apply until InitDisplay runs. mClientArea has no initialiser, so until then
        /// it is an empty rectangle and does not match these sizes.
        /// </summary>
        static public int mScreenHeight = 768;
        static public int mClientWidth = 900;
        static public int mClientHeight = 900;
        

        static public Rectangle mClientArea;

        // public methods
        static public void InitDisplay(GraphicsDeviceManager graphics)
        {
            var displayMode = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;

            mScreenWidth = displayMode.Width;
            mScreenHeight = displayMode.Height;

            // For example, a 1920x1080 desktop gives a 1870x980 client area, which GetScreenSize
            // classes as MED.
            mClientWidth = mScreenWidth - 50; // for borders
            mClientHeight = mScreenHeight - 100;

            mClientArea = new Rectangle(0, 0, mClientWidth, mClientHeight);

            // set 'Back Buffer'
            graphics.PreferredBackBufferWidth = mClientWidth;
            graphics.PreferredBackBufferHeight = mClientHeight;

            graphics.ApplyChanges();

            logger.Info("InitDisplay: scrn (" + mScreenWidth + "," + mScreenHeight + "), client (" + mClientWidth + "," + mClientHeight + "), Size=" + GetScreenSize());
        }

        static public ScreenSize GetScreenSize()
        {
            // A side at or below 1024x768 makes the screen small, and both sides must reach
            // 3840x2400 for large; anything else is medium. Before InitDisplay the empty area
            // makes this SML.
            if ((mClientArea.Width <= SMALL_WIDTH) || (mClientArea.Height <= SMALL_HEIGHT))
            {
                return ScreenSize.SML;
            }

            if ((mClientArea.Width >= LARGE_WIDTH) && (mClientArea.Height >= LARGE_HEIGHT))
            {
                return ScreenSize.LRG;
            }

            return ScreenSize.MED;
        }

        static public Point PercentToClient(int aXPercent, int aYPercent)
        {
            // Converts whole percentages of the client area to pixels, truncating. For example, 50
            // and 25 on a 1870x980 client give (935, 245). Values are not clamped, so percentages
            // over 100 land outside the area.
            return new Point((int)(aXPercent / 100.0 * mClientArea.Width),
                             (int)(aYPercent / 100.0 * mClientArea.Height));
        }
    }
}
