/*
 * An empty class with one empty constructor and no state.
 */
#region Using Directives
using System.Windows.Forms;
#endregion

namespace TouchRC.Custom_Controls
{
    public class Skip
    {
        public Skip()
        {
        }
    }
}
