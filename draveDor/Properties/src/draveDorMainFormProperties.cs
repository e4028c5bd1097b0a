/*
 * Fixed pixel sizes for the main form's logo and progress bar, and two-entry arrays of loading
 * label positions.
 */
namespace draveDor.Properties
{
    public static class draveDorMainFormProperties
    {
        // Phisical values
        public const int DRAVEDOR_LOGO_WIDTH = 240;
        public const int DRAVEDOR_LOGO_HEIGHT = 80;
        public const int DRAVEDOR_PROGRESS_BAR_WIDTH = 400;
        public const int DRAVEDOR_PROGRESS_BAR_HEIGHT = 40;

        /// <summary>
        /// These arrays are static fields, not constants, so their entries can change at runtime.
        /// </summary>
        public static int[] DRAVEDOR_LOADING_LABEL_LEFT_POSITIONS = new int[] { 200, 140 };
        public static int[] DRAVEDOR_LOADING_LABEL_LEFT_WIDE_POSITIONS = new int[] { 260, 140 };

    }
}
