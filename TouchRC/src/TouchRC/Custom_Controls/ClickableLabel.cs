/*
 * A FluidLabel whose Active property always returns true, whatever the base reports.
 */
using Fluid.Controls;

namespace TouchRC.Custom_Controls
{
    public class ClickableLabel : FluidLabel
    {
        public override bool Active
        {
            get
            {
                return true;
            }
        }
    }
}
