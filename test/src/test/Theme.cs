using System.Drawing;

namespace test
{
    /// <summary>
    /// The colour scheme the Fluid lists and buttons are drawn with. Shared with MediaBaseMobile,
    /// where a Theme of its own namespace derives from ThemeBase the same way.
    /// </summary>
    public class Theme : ThemeBase<Theme>
    {
    }

    public class ThemeBase<T> where T : ThemeBase<T>
    {
        public static T Current { get; set; }

        public Color ListBackColor { get; set; }
        public Color ListForeColor { get; set; }
        public Color TabHeaderBackColor { get; set; }
        public Color ListHeaderBackColor { get; set; }
        public Color ListSelectedBackColor { get; set; }
        public Color ListSelectedForeColor { get; set; }
        public Color ButtonsBackColor { get; set; }
        public Color ButtonsForeColor { get; set; }
        public bool ButtonsGradianted { get; set; }
        public Color TabHeaderButtonBackColor { get; set; }
        public Color ButtonsButtonBackColor { get; set; }
        public Color TabHeaderButtonForeColor { get; set; }
        public Color ListBorderColor { get; set; }
        public Color ScrollbarBorderColor { get; set; }
        public Color ScrollbarColor { get; set; }
        public Color ListSecondaryForeColor { get; set; }
        public Color ListSecondarySelectedForeColor { get; set; }
        public Color GrayTextColor { get; set; }
        public Color ItemButtonColor { get; set; }
    }
}
