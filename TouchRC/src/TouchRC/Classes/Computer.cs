/*
 * Gives a computer entry a string form equal to its inherited Name.
 */
using System.Windows.Forms;

namespace TouchRC.Classes
{
    public class Computer : ComputerListBoxItem
    {
        #region Overrides

        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
