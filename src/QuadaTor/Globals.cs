using System.Reflection;

using Microsoft.Xna.Framework;

namespace MidaRo.QuadaTor
{
    public static class Globals
    {
        public static string CLASS_NAME = typeof(Globals).Name;

        /// <summary>
        /// A colour name as written in the help XML ("green", "Black") gives the XNA Color of that
        /// name, in any case. An unknown name gives Color.Black.
        /// </summary>
        public static Color StringToColor(string aName)
        {
            PropertyInfo pi = typeof(Color).GetProperty(aName,
                BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (pi == null || pi.PropertyType != typeof(Color))
                return Color.Black;
            return (Color)pi.GetValue(null);
        }
    }
}
