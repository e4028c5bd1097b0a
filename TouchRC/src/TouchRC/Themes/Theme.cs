/*
 * Holds a theme's colours and fonts. The protected setters mean subclasses supply the values, and
 * CurrentTheme is the one shared, settable choice.
 */
using System.Drawing;

namespace TouchRC.Themes
{
    public class Theme
    {
        public Color BackColour { get; protected set; }
        public Font StandardFont { get; protected set; }
        public Font BoldFont { get; protected set; }
        public Font HeaderFont { get; protected set; }
        public Color HeaderColor { get; protected set; }

        public static Theme CurrentTheme { get; set; }
    }
}
