using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;

namespace MidaRo.BribeVan
{
    /// <summary>
    /// Named textures, filled by the game, that help pages look up by their Image name.
    /// </summary>
    public class TextureList
    {
        public static string CLASS_NAME = typeof(TextureList).Name;

        private Dictionary<string, Texture2D> mTheList;

        public TextureList()
        {
            mTheList = new Dictionary<string, Texture2D>();
        }

        public void AddItem(string aName, Texture2D aTexture)
        {
            mTheList[aName] = aTexture;
        }

        public int GetCount()
        {
            return mTheList.Count;
        }

        /// <summary>
        /// The texture of that name, or null when there is none.
        /// </summary>
        public Texture2D GetTexture2D(string aName)
        {
            Texture2D tx;
            if (mTheList.TryGetValue(aName, out tx))
                return tx;
            return null;
        }
    }
}
