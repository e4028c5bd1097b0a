/*
 * Event arguments that carry one integer, NewHeight, through a plain get/set property.
 */
using System;

namespace TouchRC.Custom_Controls.Events
{
    public class HeightChangedEventArgs : EventArgs
    {
        int m_NewHeight;
        public int NewHeight
        {
            get { return m_NewHeight; }
            set { m_NewHeight = value; }
        }
    }
}
