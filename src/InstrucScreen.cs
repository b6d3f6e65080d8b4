/*
 * Shows paged help text with clickable links over a background and a title. EnterScreen takes a
 * HelpList, selects its first page, lays it out with FillOutPage, and leaves the links surface as
 * the only mouse surface. GetMouseArea reports a hovered link by returning a links-surface item
 * whose newX is the link's item index. HandleMouseClick reads that item's link text, asks the
 * HelpList for the matching page and lays it out. FillOutPage turns each item's coordinate codes
 * into pixel positions, carrying a running cursor from item to item, and Draw renders the current
 * page's items.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using NLog;

namespace MidaRo.BribeVan
{
    /// <summary>
    /// This class contains the user instructions and links to other screens.
    /// It shows the pages of a HelpList, with their text and positioning.
    /// </summary>
    public class InstrucScreen : BaseScreen
    {
        /// <summary>
        /// Prefix for every log message written by this screen.
        /// </summary>
        public static string CLASS_NAME = typeof(InstrucScreen).Name;

        /// <summary>
        /// HandleMouseClick dispatches on this name, so any SurfaceItem carrying it is treated as a
        /// link click.
        /// </summary>
        public const string LINKS_SURFACE = "linkSurface";

        private string mTitleText;
        private HelpList mHelpList = null;
        /// <summary>
        /// Stays null until EnterScreen receives a list with at least one page; Draw and
        /// MouseInLinks return early while it is null.
        /// </summary>
        private HelpPage mCurHelpPage = null;

        /// <summary>
        /// The surface used to find which link was selected.
        /// The mouse crs does not have to be on a specific area (font).
        /// </summary>
        private SurfaceItem mLinksSurface = null;
        private SpriteFont mMainFont;
        private Color mTextColor;
        private SpriteFont mTitleFont;
        private Color mTitleColor;

        /// <summary>
        /// Used to draw the link button bkgnd-rect.
        /// </summary>
        private Texture2D mWhiteTexture;


        /// <summary>
        /// Builds a single-color Title 100 high across the client width and loads it under the
        /// background. The links surface is placed off-screen with a 1x1 size, so links are found
        /// by MouseInLinks rather than by this rectangle.
        /// </summary>
        public InstrucScreen(Texture2D aBackTexture,
            string aTitle,
            SpriteFont aTitleFont,
            SpriteFont aMainFont,
            Color aTitleColor,
            Color aTextColor,
            Texture2D aWhite) 
        {
            mTitleText = aTitle;
            mMainFont = aMainFont;
            mTextColor = aTextColor;
            mTitleFont = aTitleFont;
            mTitleColor = aTitleColor;
            mHelpList = null;
            mWhiteTexture = aWhite;
            Title t = new Title(aTitleFont, ScreenDimensions.mClientWidth, 100, mTitleText, mTitleColor);
            this.LoadUnder(t, aBackTexture);
            mLinksSurface = new SurfaceItem(LINKS_SURFACE,
                                            new Rectangle(-1000, -1000, 1, 1));
        }
        /// <summary>
        /// Same setup as the other constructor, but the Title is built with aTitle2Color as well as
        /// the title color.
        /// </summary>
        public InstrucScreen(Texture2D aBackTexture,
            string aTitle,
            SpriteFont aTitleFont,
            SpriteFont aMainFont,
            Color aTitleColor,
            Color aTitle2Color,
            Color aTextColor,
            Texture2D aWhite) 
        {
            mTitleText = aTitle;
            mMainFont = aMainFont;
            mTextColor = aTextColor;
            mTitleFont = aTitleFont;
            mTitleColor = aTitleColor;
            mHelpList = null;
            mWhiteTexture = aWhite;
            Title t = new Title(aTitleFont, ScreenDimensions.mClientWidth, 100, mTitleText, aTitle2Color, mTitleColor, aTitle2Color);
            this.LoadUnder(t, aBackTexture);
            mLinksSurface = new SurfaceItem(LINKS_SURFACE,
                                            new Rectangle(-1000, -1000, 1, 1));
        }
        /// <summary>
        /// Signals a transition into this screen, resets several vars.
        /// </summary>
        /// <param name="aHelpList">the new HelpList data with direct & link text
        /// and their relative coords.</param>
        public void EnterScreen(HelpList aHelpList)
        {
            // Text for the log line only; the null and empty checks follow.
            String s = "(null)";

            if (aHelpList != null) {
                s = "(" + aHelpList.GetCount() + ")";
            }
            BaseScreen.logger.Info(CLASS_NAME + ".EnterScreen:1: helplist cnt=" + s);

            // A null or empty list is ignored: the previous list, page and surfaces stay as they
            // were.
            if (aHelpList == null ||
                aHelpList.GetCount() < 1) {
                return;
            }
                
            mHelpList = aHelpList;
            mHelpList.CurIdx = 0;
            mCurHelpPage = new HelpPage(mHelpList.GetItem(mHelpList.CurIdx));
            // Layout writes the resolved positions back into each item's Over and Down.
            FillOutPage();

            // After this, base.GetMouseArea can only match the links surface.
            mSurfaces.Clear();
            mSurfaces.Add(mLinksSurface);
            
        }


        /// <summary>
        /// The base lookup runs first. If it finds nothing, newX receives the hovered link's item
        /// index and newY -1, otherwise null is returned with both set to -1.
        /// </summary>
        public override SurfaceItem GetMouseArea(MouseState aMouseState, out int newX, out int newY) {

                SurfaceItem ret = base.GetMouseArea(aMouseState, out newX, out newY);
                if (ret != null) { 
                    return ret; 
                }
                newX = -1;
                newY= -1;

                // check to see if mouse is over one of the links
                newX = this.MouseInLinks(aMouseState);
                if (newX >= 0) {

                    // A fresh item is enough because HandleMouseClick only checks NameValue; its
                    // rectangle does not matter.
                    ret = new SurfaceItem(LINKS_SURFACE,
                            new Rectangle(-1000, -1000, 1, 1));
                    newY= -1;
                    return ret;
                }
                
                newX = -1;
                newY = -1; 

                return null;
        }
        /// <summary>
        /// Determines if the mouse is over any of the links.
        /// </summary>
        /// <param name="aMouseState"></param>
        /// <returns>The index into the array of links that the mouse is over or -1</returns>
        private int MouseInLinks(MouseState aMouseState)
        {
                // No page is shown before EnterScreen has been given a list with pages.
                if (mCurHelpPage == null) {
                    return -1;
                }

                // The first item whose rectangle holds the mouse and whose Link is non-empty wins;
                // hovered plain-text items are passed over.
                for (int i=0; i<mCurHelpPage.GetCount(); i++) {
                
                    PageItem pi = mCurHelpPage.GetItem(i);
                    if (pi.ItemRect.Contains(aMouseState.X, aMouseState.Y)
                        &&
                        pi.Link.Length > 0) {
                        return i;
                    }
                }
            
                // page has no links
                return -1;
        }
        
        /// <summary>
        /// Does whatever is necessary if and when the mouse is clicked.
        /// </summary>
        /// <param name="aCurrentArea"></param>
        /// <param name="aCurrentX"></param>
        /// <param name="aCurrentY"></param>
        public override void HandleMouseClick(SurfaceItem aCurrentArea, 
                                     int aCurrentX, int aCurrentY)
        {
                // Null means the mouse was over nothing that GetMouseArea recognised.
                if ( aCurrentArea == null) {
                    return;
                }
                        
                switch (aCurrentArea.NameValue) {
                    
                case LINKS_SURFACE:
                    {
                        String link;
                        
                        // aCurrentX here is the item index that GetMouseArea put in newX, not a
                        // pixel position.
                        link = mCurHelpPage.GetItem(aCurrentX).Link;
                        BaseScreen.logger.Info(
                            CLASS_NAME + ".HandleMouseClick: Clicked on link '" + link + "'");
                        
                        // A negative result leaves the current page shown and only logs the miss.
                        int idx = mHelpList.FindLink(link);
                        if (idx >= 0) {
                            mCurHelpPage = mHelpList.GetItem(idx);
                            FillOutPage();
                        }
                        else {
                            BaseScreen.logger.Info(
                                CLASS_NAME + ".HandleMouseClick: Can't find link '" + link + "'");
                        }
                        
                    }
                    break;
                }
                
        }
        
        
        
        /// <summary>
        /// The background and title are drawn first so the page items appear on top of them.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch aSpriteBatch, Rectangle aClientArea) 
        {

            DrawUnder(gameTime, aSpriteBatch, aClientArea);
            
            if (mCurHelpPage == null) {
                return;
            }
            // draw page
            for (int i=0; i<mCurHelpPage.GetCount(); i++) {
                PageItem pi = mCurHelpPage.GetItem(i);
                pi.Draw(gameTime, aSpriteBatch, mWhiteTexture);
            }                
        }
        
            
        /// <summary>
        /// Both cursors start at 100. For each item the vertical position is resolved before the
        /// horizontal one. For example, two items whose Down is nCURRENT_COORD_AND_ADVANCE land at
        /// 130 and then 160.
        /// </summary>
        private void FillOutPage()
        {

            int curOver = 100;
            int curDown = 100;

            for (int i=0; i<mCurHelpPage.GetCount(); i++) {
                PageItem pi = mCurHelpPage.GetItem(i);

                SetDownCoord(pi, ref curDown);
                SetOverCoord(pi, ref curOver);
                pi.SetItemLoc(pi.Over, pi.Down);

                // An item marked as the centered title replaces the title text with its own Text,
                // at height 50, instead of using the stored position.
                if (pi.Down == HelpList.nCENTER_TITLE_COORD 
                    || pi.Over == HelpList.nCENTER_TITLE_COORD) {
                    mTitle.LoadSingleTitle(mTitleFont, ScreenDimensions.mClientWidth, 50, pi.Text, mTitleColor);
                }
            }                

            // Logs the page at Debug level once every item has been placed.
            mCurHelpPage.Logit("", "FillOutPage: finish", LogLevel.Debug);
        }

        /// <summary>
        /// Turns the Down code into a pixel row. Only the advance code and explicit non-negative
        /// rows move the cursor; the other codes place the item without changing it.
        /// </summary>
        private void SetDownCoord(PageItem aPi, ref int aCurDown)
        {

            switch (aPi.Down) {
            case HelpList.nCENTER_COORD:
                // Centering is not supported vertically, so a fixed row of 300 is used.
                BaseScreen.logger.Info(CLASS_NAME + ".SetDownCoord: CENTER_COORD invalid on down, set to 300");
                aPi.Down = 300;
                break;
            case HelpList.nCURRENT_COORD:
                aPi.Down = aCurDown;
                break;
            case HelpList.nCURRENT_COORD_AND_ADVANCE:
                aPi.Down = aCurDown + 30;
                aCurDown = aPi.Down;
                break;
            case HelpList.nCENTER_TITLE_COORD:
                aPi.Down = HelpList.nCENTER_TITLE_COORD;
                break;
            case HelpList.nMARGIN_UP_COORD:
                aPi.Down = HelpList.nMARGIN;
                break;
            case HelpList.nMARGIN_DOWN_COORD:
                Vector2 v2 = aPi.Font.MeasureString(aPi.Text);
                // Bottom-aligns the text. With a client height of 600 and text 24 high, Down
                // becomes 576 minus nMARGIN.
                aPi.Down = (ScreenDimensions.mClientHeight - (int)v2.Y - HelpList.nMARGIN);
                break;
            default:
                // explicit coords
                if (aPi.Down < 0) {
                    BaseScreen.logger.Warn(CLASS_NAME + ".SetDownCoord: invalid down coord " + (aPi.Down) + ", skipping...");
                }
                else {
                    aCurDown = aPi.Down;
                }
                break;
            }
        }
        
        /// <summary>
        /// Turns the Over code into a pixel column. Unlike the vertical advance, the advance code
        /// here moves the item and the cursor back to column 0.
        /// </summary>
        private void SetOverCoord(PageItem aPi, ref int aCurOver)
        {

            switch (aPi.Over) {
            case HelpList.nCENTER_COORD:
                // An item with an image is centered on its texture width, otherwise on its
                // measured text width.
                if (aPi.Image != null && aPi.Image.Length > 0) {
                    aPi.Over = CenterImageInClient(aPi.ImageTx);
                }
                else {
                    aPi.Over = CenterTextInClient(aPi.Font, aPi.Text);
                }
                break;
            case HelpList.nCURRENT_COORD:
                aPi.Over = aCurOver;
                break;
            case HelpList.nCURRENT_COORD_AND_ADVANCE:
                aPi.Over = 0;
                aCurOver = aPi.Over;
                break;
            case HelpList.nCENTER_TITLE_COORD:
                aPi.Over = HelpList.nCENTER_TITLE_COORD;
                break;
            case HelpList.nMARGIN_UP_COORD:
                // The left margin is twice nMARGIN, while the top margin uses nMARGIN once.
                aPi.Over = HelpList.nMARGIN*2;
                break;
            case HelpList.nMARGIN_DOWN_COORD:
                Vector2 v2 = aPi.Font.MeasureString(aPi.Text);
                // Right-aligns the text, leaving twice nMARGIN on the right.
                aPi.Over = (ScreenDimensions.mClientWidth - (int)v2.X - (2*HelpList.nMARGIN));
                break;
            default:
                // explicit coords
                if (aPi.Over < 0) {
                    BaseScreen.logger.Warn(CLASS_NAME + ".SetOverCoord: invalid down coord " + (aPi.Over) + ", skipping...");
                }
                else {
                    aCurOver = aPi.Over;
                }
                break;
            }
        }
        
        /// <summary>
        /// Returns the left column that centers the texture. For example, a 200-wide image in an
        /// 800-wide client gives 300. A null or zero-width texture gives half the client width.
        /// </summary>
        internal static int CenterImageInClient(Texture2D aValue) {
            int width;
            if (aValue == null || aValue.Width < 1) {
                width = 0;
            }
            else {
                width = aValue.Width;
            }
            return (ScreenDimensions.mClientWidth - width)/2;
        }
        /// <summary>
        /// Same centering for text measured with aFont. Integer division truncates, so 801 minus
        /// 300 gives 250. Null or empty text gives half the client width.
        /// </summary>
        public static int CenterTextInClient(SpriteFont aFont, String aValue) {
            int width;
            if (aValue == null || aValue.Length < 1) {
                width = 0;
            }
            else {
                width = (int) aFont.MeasureString(aValue).X;
            }
            return (ScreenDimensions.mClientWidth - width)/2;
        }
            
    }



}
