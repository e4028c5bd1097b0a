namespace draveDor.Properties
{
    public static class draveDorMainMenuFormProperties
    {
        // Phisical values used in general
        public const int MAIN_MENU_BUTTON_WIDTH =  150;
        /// <summary>
        /// Buttons are square, 150 by 150.
        /// </summary>
        public const int MAIN_MENU_BUTTON_HEIGHT = 150;

        /// <summary>
        /// The background is square and matches DRAVEDOR_DEFAULT_HEIGHT of 640.
        /// </summary>
        public const int MAIN_MENU_BACKGROUND_WIDTH = 640;
        public const int MAIN_MENU_BACKGROUND_HEIGHT = 640;
    }
}
