/*
 * Sets the app's colors by filling the Theme properties in the constructor. Form1 sets an instance
 * as Theme.Current before any control is built, so the controls read these values when they draw.
 */
namespace MediaBaseMobile.UI
{
    using System.Drawing;
    using Fluid.Drawing.GdiPlus;
    using ColorConverter = Fluid.Drawing.GdiPlus.ColorConverter;

    internal class DefaultTheme : Theme
    {
        #region Constructors

        public DefaultTheme()
        {
#region Default Theme

            //Alternative scheme 2 (lightblue/grey/white):
            this.ListBackColor = Color.White;
            this.ListForeColor = Color.Black;
            this.TabHeaderBackColor = Color.SlateGray;
            this.ListHeaderBackColor = Color.LightSteelBlue;
            this.ListSelectedBackColor = Color.Orange;
            this.ListSelectedForeColor = Color.Black;
            this.ButtonsBackColor = Color.SlateGray;
            this.ButtonsForeColor = Color.White;
            this.ButtonsGradianted = true;
            // AlphaBlendColor mixes black and slate gray with a weight of 200, which gives a
            // darker shade for buttons on the tab header.
            this.TabHeaderButtonBackColor = ColorConverter.AlphaBlendColor(Color.Black, Color.SlateGray, 200);
            this.ButtonsButtonBackColor = ColorConverter.AlphaBlendColor(Color.Black, Color.SlateGray, 200);
            this.TabHeaderButtonForeColor = Color.White;
            this.ListBorderColor = Color.Silver;
            this.ScrollbarBorderColor = Color.Silver;
            this.ScrollbarColor = Color.Black;
            this.ListSecondaryForeColor = Color.SteelBlue;
            this.ListSecondarySelectedForeColor = ColorConverter.AlphaBlendColor(Color.Black, Color.DarkOrange, 160);
            this.GrayTextColor = Color.Gray;
            this.ItemButtonColor = Color.SlateGray;

            // These two lines run after the earlier ButtonsBackColor and ButtonsButtonBackColor
            // assignments, so they set the final button colors. Edit these lines to change how the
            // buttons look.
            this.ButtonsBackColor = Color.Black;
            this.ButtonsButtonBackColor = Color.Black;

#endregion
        }

        #endregion
    }
}
