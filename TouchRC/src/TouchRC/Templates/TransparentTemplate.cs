using Fluid.Controls;

namespace TouchRC.Templates
{
    /// <summary>
    /// Row template that paints no background of its own, so the list's row colours show
    /// through.
    /// </summary>
    public class TransparentTemplate : FluidTemplate
    {
    }
}
