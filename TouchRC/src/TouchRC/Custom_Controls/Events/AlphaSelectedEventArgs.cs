/*
 * Carries one string as event data; the parameterless constructor leaves it unset, so callers
 * assign Value after construction.
 */
using System;

namespace TouchRC.Custom_Controls.Events
{
    public class AlphaSelectedEventArgs : EventArgs
    {
        private string selectedValue;
		
        /// <summary>
        /// Returns null until a value has been assigned.
        /// </summary>
        public string Value
        {
        	get
        	{
                return selectedValue;
            }
            set
            {
                selectedValue = value;
            }
        }
    
        public AlphaSelectedEventArgs()
        {
        }
    }
}
