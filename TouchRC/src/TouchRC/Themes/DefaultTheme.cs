/*
 * Sets the theme's defaults: a fixed background colour, 11-point regular and bold sans-serif
 * fonts, a 14-point header font, and white header text.
 */
using System.Drawing;

using Fluid;

namespace TouchRC.Themes
{
    public class DefaultTheme : Theme
    {
        public DefaultTheme()
            : base()
        {
            BackColour = Color.FromArgb(47, 54, 153);
            StandardFont = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
            BoldFont = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);
            HeaderFont = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Regular);
            HeaderColor = Color.White;
        }
    }
}
