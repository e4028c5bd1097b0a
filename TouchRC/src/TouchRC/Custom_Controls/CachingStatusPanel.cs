/*
 * An AlertBase panel whose only change is the button text "Hide".
 */
using Fluid.Controls;

namespace TouchRC.Custom_Controls
{
    public class CachingStatusPanel : AlertBase
    {
        protected override string ButtonText
        {
            get { return "Hide"; }
        }
    }
}
