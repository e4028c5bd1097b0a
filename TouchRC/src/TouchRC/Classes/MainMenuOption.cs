/*
 * Mutable pair linking a MenuItemOption to its IImage; Image is null and Option is NowPlaying, the
 * enum's zero value, until set.
 */
using Microsoft.Drawing;

namespace TouchRC.Classes
{
    public class MainMenuOption
    {
        private IImage m_Img;
        private MenuItemOption m_option;

        public IImage Image
        {
            get { return m_Img; }
            set { m_Img = value; }
        }

        public MenuItemOption Option
        {
            get { return m_option; }
            set { m_option = value; }
        }

    }
}
