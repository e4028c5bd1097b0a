/*
 * List of main menu items, filled from MenuFactory at construction, that tracks one selected index
 * and tells subscribers the selected item's options whenever that index changes.
 */
using System;
using System.Collections.Generic;
using TouchRC.Classes;
using TouchRC.Logic;
using TouchRC.Logging;
using TouchRC.Custom_Controls.Events;

namespace TouchRC.Custom_Controls
{
    public class MenuOptionCollection: List<MainMenuItem>
    {
        public MenuOptionCollection()
            : base(MenuFactory.GetMenuItems())
        {      
        }

        public event EventHandler<MenuOptionEventArgs> SelectedIndexChanged;

        /// <summary>
        /// Starts at -1, so the first assignment of any valid index raises the event, while
        /// assigning -1 first raises nothing. Setting 2 sends this[2].Options.
        /// </summary>
        int m_SelectedIndex = -1;
        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set
            {
                // Only a real change raises the event. -1 clears the selection and passes no
                // options.
                if (m_SelectedIndex != value)
                {
                    m_SelectedIndex = value;
                    if (SelectedIndexChanged != null)
                    {
                        MenuOptionEventArgs e = new MenuOptionEventArgs();
                        e.Options = m_SelectedIndex < 0 ? new List<MainMenuOption>() : this[m_SelectedIndex].Options;
                        SelectedIndexChanged(this, e);
                    }
                }
            }
        }

    }
}
