using System;
using System.Collections.Generic;
using TouchRC.Classes;

namespace TouchRC.Custom_Controls.Events
{
    /// <summary>
    /// Arguments passed inside the event when the <see cref="MenuButton"/>
    /// instance is clicked for playing a particular media item
    /// </summary>
    public class MenuOptionEventArgs: EventArgs
    {
        /// <summary>
        /// Holds whatever list the raiser assigns. MenuOptionCollection passes the selected item's
        /// Options, or an empty list when the selection is cleared.
        /// </summary>
        private List<MainMenuOption> m_Options;
        /// <summary>
        /// MainMenuOption background colors
        /// </summary>
        public List<MainMenuOption> Options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        /// <summary>
        /// Defaults to 0. MenuOptionCollection fills only Options when raising its event.
        /// </summary>
        private int m_SelectedItemIndex;
        /// <summary>
        /// Currently highlighted index over the <see cref="Options"/>
        /// </summary>
        public int SelectedItemIndex
        {
            get { return m_SelectedItemIndex; }
            set { m_SelectedItemIndex = value; }
        }
    }
}
