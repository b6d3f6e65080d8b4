/*
 * Supplies shared screen state: a background texture, a Title and an ordered list of surface
 * items. For mouse input, GetMouseArea hit-tests the list, and the item it finds is then passed to
 * ClearExisting, NewMouseLoc or HandleMouseClick. Each of these switches on the item's
 * GetDerivedType string and casts to the concrete class before forwarding. Drawing paints the
 * background, then the title, then the surfaces in list order. Subclasses fill the state through
 * LoadUnder and LoadSurfaces and override the virtual hooks.
 */
using System;
using System.Collections.Generic;

using NLog;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using MidaRo.QuadaTor;
using static MidaRo.QuadaTor.IdLibrary;

namespace MidaRo.BribeVan
{
    public class BaseScreen
    {
        // const data
        public static string CLASS_NAME = typeof(BaseScreen).Name;

        protected static Logger logger = LogManager.GetCurrentClassLogger();

        // instance data
        protected List<SurfaceItem> mSurfaces;
        protected Title mTitle;
        protected Texture2D mBackImage;

        public BaseScreen()
        {
            // Setting the fields here means mSurfaces and mTitle are not null when the draw and
            // hit-test code first runs. A failure is logged and rethrown as a new Exception that
            // carries only the original message.
            try
            {
                mSurfaces = new List<SurfaceItem>();
                mTitle = new Title();
                mBackImage = null;
            }
            catch (Exception err)
            {
                logger.Info("BaseScreen: got ex: " + err);
                throw new Exception(err.Message);
            }
        }

        public void LoadUnder(Title aTitle, Texture2D aBackImage)
        {
            try
            {
                // A null title is replaced by a fresh default Title, so DrawUnder can always call
                // mTitle.Draw. The background may stay null and is then skipped when drawing.
                if (aTitle == null)
                {
                    mTitle = new Title();
                }
                else
                {
                    mTitle = aTitle;
                }

                mBackImage = aBackImage;
            }
            catch (Exception err)
            {
                logger.Info("LoadUnder: got ex: " + err);
                throw new Exception(err.Message);
            }
        }

        public void LoadSurfaces(List<SurfaceItem> aSurfaces)
        {
            // This replaces the list rather than appending to it. The given items are copied into
            // the screen's own list, so later adds or removes on the caller's list do not change
            // the screen, though the items themselves are shared. A null aSurfaces throws at the
            // foreach after the list has already been cleared.
            mSurfaces.Clear();
            foreach (SurfaceItem item in aSurfaces)
            {
                mSurfaces.Add(item);
            }

            SurfaceItem.ListLogit(mSurfaces, LogLevel.Info, "", "LoadSurfaces:", LogDocDepth.Subsections);
        }

        /// <summary>
        /// These are empty virtual hooks; the base class does nothing here, so an override needs no
        /// base call.
        /// </summary>
        public virtual void EnterScreen()
        {       
        }

        public virtual void LeaveScreen()
        {
        }

        /// <summary>
        /// Returns the first item, in list order, whose area contains the mouse, or null if none
        /// does. newX and newY stay 0 unless the hit item is a SelectBox, which fills only newX, or
        /// a DropMenuBar, which fills both. Items of any other type are still returned, only
        /// without coordinates.
        /// </summary>
        public virtual SurfaceItem GetMouseArea(MouseState aMouseState, out int newX, out int newY)
        {
            newX = 0;
            newY = 0;
            foreach (SurfaceItem sitem in mSurfaces)
            {
                // The first match wins here, while DrawSurfaces paints later items on top. So
                // where items overlap, the item drawn underneath is the one returned.
                if (true == sitem.CoordinatesWithinArea(aMouseState.X, aMouseState.Y))
                {
                    // Dispatch uses the type-name string from GetDerivedType, so a new surface
                    // class must have its name added to each switch in this class to take part.
                    switch (sitem.GetDerivedType())
                    {
                        case "SelectBox":
                            {
                                SelectBox selectbox = (SelectBox)sitem;
                                selectbox.GetMouseArea(aMouseState, out newX);
                            }
                            break;

                        case "DropMenuBar":
                            {
                                DropMenuBar dropmenubar = (DropMenuBar)sitem;
                                dropmenubar.GetMouseArea(aMouseState, out newX, out newY);
                            }
                            break;

                        default:
                            break;
                    }

                    return sitem;
                }
            }

            return null;
        }

        public virtual void ClearExisting(SurfaceItem aCurrentArea, int aCurrentX, int aCurrentY)
        {
            // A null area returns at once. Types outside the four cases are ignored, and SelectBox
            // receives only the x value.
            if (aCurrentArea == null)
            {
                return;
            }


            switch (aCurrentArea.GetDerivedType())
            {
                case "MyButton":
                    {
                        MyButton button = (MyButton)aCurrentArea;
                        button.ClearExisting(aCurrentX, aCurrentY);
                    }
                    break;

                case "MyImageButton":
                    {
                        MyImageButton button = (MyImageButton)aCurrentArea;
                        button.ClearExisting(aCurrentX, aCurrentY);
                    }
                    break;

                case "SelectBox":
                    {
                        SelectBox selectbox = (SelectBox)aCurrentArea;
                        selectbox.ClearExisting(aCurrentX);
                    }
                    break;

                case "DropMenuBar":
                    {
                        DropMenuBar dropmenubar = (DropMenuBar)aCurrentArea;
                        dropmenubar.ClearExisting(aCurrentX, aCurrentY);
                    }
                    break;

                default:
                    break;
            }
        }

        public virtual void NewMouseLoc(SurfaceItem aCurrentArea, int aCurrentX, int aCurrentY)
        {
            if (aCurrentArea == null)
            {
                return;
            }

            // MyButton, MyImageButton and SelectBox receive only the x value here; DropMenuBar is
            // the only type given both coordinates.
            switch (aCurrentArea.GetDerivedType())
            {
                case "MyButton":
                    {
                        MyButton button = (MyButton)aCurrentArea;
                        button.NewMouseLoc(aCurrentX);
                    }
                    break;

                case "MyImageButton":
                    {
                        MyImageButton button = (MyImageButton)aCurrentArea;
                        button.NewMouseLoc(aCurrentX);
                    }
                    break;

                case "SelectBox":
                    {
                        SelectBox selectbox = (SelectBox)aCurrentArea;
                        selectbox.NewMouseLoc(aCurrentX);
                    }
                    break;

                case "DropMenuBar":
                    {
                        DropMenuBar dropmenubar = (DropMenuBar)aCurrentArea;
                        dropmenubar.NewMouseLoc(aCurrentX, aCurrentY);
                    }
                    break;

                default:
                    break;
            }
        }

        // just forward, no substance
        public virtual void HandleMouseClick(SurfaceItem aCurrentArea, int aCurrentX, int aCurrentY)
        {
            // nothing this level...
        }

        /// <summary>
        /// Each layer covers the one before it. AboutScreen puts its own text between these two
        /// calls.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch aSpriteBatch, Rectangle aClientArea)
        {
            DrawUnder(gameTime, aSpriteBatch, aClientArea);
            DrawSurfaces(gameTime, aSpriteBatch);
        }

        protected void DrawUnder(GameTime gameTime, SpriteBatch aSpriteBatch, Rectangle aClientArea)
        {
            // draw background image first
            if (mBackImage != null)
            {
                // The image is stretched to fill aClientArea, and Color.White leaves its colours
                // untinted.
                aSpriteBatch.Draw(mBackImage, aClientArea, Color.White);
            }

            mTitle.Draw(gameTime, aSpriteBatch);
        }

        protected void DrawSurfaces(GameTime gameTime, SpriteBatch aSpriteBatch)
        {
            foreach (SurfaceItem item in mSurfaces)
            {
                // Items are drawn in list order, so later ones overlap earlier ones. Any type
                // without a case below is not drawn.
                switch (item.GetDerivedType())
                {
                    case "MyButton":
                        {
                            MyButton button = (MyButton)item;
                            button.Draw(gameTime, aSpriteBatch);
                        }
                        break;

                    case "MyImageButton":
                        {
                            MyImageButton button = (MyImageButton)item;
                            button.Draw(gameTime, aSpriteBatch);
                        }
                        break;

                    case "SelectBox":
                        {
                            SelectBox box = (SelectBox)item;
                            box.Draw(gameTime, aSpriteBatch);
                        }
                        break;

                    case "DropMenuBar":
                        {
                            DropMenuBar bar = (DropMenuBar)item;
                            bar.Draw(gameTime, aSpriteBatch);
                        }
                        break;

                    // StatusBar is drawn, but it has no case in ClearExisting or NewMouseLoc, so
                    // it never gets those calls.
                    case "StatusBar":
                        {
                            StatusBar sbar = (StatusBar)item;
                            sbar.Draw(gameTime, aSpriteBatch);
                        }
                        break;

                    default:
                        break;
                }
            }
        }
    }
}
