/*
 * Gives each media library panel a remote bound to whichever computer is current when the panel is
 * constructed.
 */
using Fluid.Controls;
using TouchRC.BarManagers;
using TouchRC.Classes;
using TouchRC.Custom_Controls;
using TouchRC.Logic;

namespace TouchRC
{
    public abstract class BaseMediaLibraryPanel : FluidPanelBase
    {
        protected VmcControllerRemote m_Remote = new VmcControllerRemote(MainMenuPanel.CurrentComputer);
    }
}
