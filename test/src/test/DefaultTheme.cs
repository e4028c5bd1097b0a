/*
 * Sets the colours used for lists, headers, buttons and scrollbars, starting from a white list
 * with a slate gray accent.
 */
using System.Drawing;
using Fluid.Drawing.GdiPlus;
using ColorConverter = Fluid.Drawing.GdiPlus.ColorConverter;

namespace test
{
    class DefaultTheme : Theme
    {
        public DefaultTheme()
        {
            ListBackColor = Color.White;
            ListForeColor = Color.Black;

            TabHeaderBackColor = Color.SlateGray;
            ListHeaderBackColor = Color.LightSteelBlue;

            ListSelectedBackColor = Color.Orange;
            ListSelectedForeColor = Color.Black;

            ButtonsBackColor = Color.SlateGray;
            ButtonsForeColor = Color.White;

            ButtonsGradianted = true;
            // Blends black with slate gray using the given alpha, for the buttons in tab headers
            // and button bars.
            TabHeaderButtonBackColor = ColorConverter.AlphaBlendColor(Color.Black, Color.SlateGray, 200);
            ButtonsButtonBackColor = ColorConverter.AlphaBlendColor(Color.Black, Color.SlateGray, 200);
            TabHeaderButtonForeColor = Color.White;

            ListBorderColor = Color.Silver;

            ScrollbarBorderColor = Color.Silver;
            ScrollbarColor = Color.Black;

            ListSecondaryForeColor = Color.SteelBlue;
            ListSecondarySelectedForeColor =
                    ColorConverter.AlphaBlendColor(Color.Black, Color.DarkOrange, 160);

            GrayTextColor = Color.Gray;

            ItemButtonColor = Color.SlateGray;

            // These assignments replace the slate gray and blended values set above, so buttons
            // end up black.
            ButtonsBackColor = Color.Black;
            ButtonsButtonBackColor = Color.Black;
        }
    }
}
