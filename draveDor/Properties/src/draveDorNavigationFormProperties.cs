/*
 * Gathers layout values for the navigation toolbar: its height, element border, label colours, and
 * element sizes and top offsets, plus an info update sleep value.
 */
using System.Drawing;

namespace draveDor.Properties
{
    public static class draveDorNavigationFormProperties
    {
        public const int TOOLBAR_HEIGHT = 64;

        public const int TOOLBAR_ELEMENTS_BORDER = 10;

        /// <summary>
        /// Colors are static fields rather than const because C# allows const only for built-in
        /// types, and Color is a struct.
        /// </summary>
        public static Color TOOLBAR_LABEL_FORE_COLOR = Color.White;
        public static Color TOOLBAR_LABEL_BACK_COLOR = Color.Black;

        public const int HOUR_LABEL_TOP = 14;
        public const int HOUR_LABEL_LEFT = 70;

        public const int GPS_SIGNAL_WIDTH = 48, GPS_SIGNAL_HEIGHT = 48;
        public const int GPS_SIGNAL_TOP = 8;

        public const int BATTERY_LEVEL_WIDTH = 48, BATTERY_LEVEL_HEIGHT = 48;
        public const int BATTERY_LEVEL_TOP = 8;

        public const int INFO_UPDATE_THREAD_SLEEP = 1000;
    }
}
