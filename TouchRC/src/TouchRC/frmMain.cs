/*
 * Main form that stretches its FluidHost over the client area and opens a maximized WelcomeScreen
 * during construction, exposing itself through a static Instance field.
 */
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;

namespace TouchRC
{
    public partial class frmMain : Form
    {
        public frmMain()
        {
            Instance = this;
            InitializeComponent();
            Host.Bounds = Host.ClientBounds;
            Host.BackColor = Color.Empty;
            WelcomeScreen welcome = new WelcomeScreen();
            welcome.ShowMaximized();
        }

        public static frmMain Instance;
    }
}
