using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Fluid.Controls;

namespace test
{
    /// <summary>
    /// The main window: one Fluid host that shows the start screen and then the vehicle browser.
    /// The menu holds the items the current page puts there.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>The folder the program runs from; the database, config and log live there.</summary>
        public static string StartFolder = Path.GetDirectoryName(typeof(Form1).Assembly.Location);

        public static string version = typeof(Form1).Assembly.GetName().Version.ToString(2);

        public static Form1 instance;

        private FluidHost fluidHost;
        private FahrzeugBrowser browser;

        public Form1()
        {
            instance = this;
            this.Text = "Drag Racing Mobile";
            // The whole screen, as on the device.
            this.Bounds = Screen.PrimaryScreen.WorkingArea;
            this.Menu = new MainMenu();

            fluidHost = new FluidHost();
            fluidHost.Dock = DockStyle.Fill;
            this.Controls.Add(fluidHost);

            // Language applies the configured language when it is set up; the start screen picks
            // its flag from the culture before it reads its first string.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Language).TypeHandle);
            StartScreen start = new StartScreen();
            start.Continue += new EventHandler(start_Continue);
            start.ShowMaximized();

            Application.Idle += new EventHandler(Application_Idle);
        }

        int shownMenuItems = 0;

        /// <summary>
        /// Mono lays out the menu bar only when Menu is assigned, and the pages change the items
        /// of the menu in place: so it is assigned again when their number has changed, and the
        /// bounds are set again so that the host fills the client area left under the bar.
        /// </summary>
        void Application_Idle(object sender, EventArgs e)
        {
            if (Menu.MenuItems.Count == shownMenuItems)
                return;
            shownMenuItems = Menu.MenuItems.Count;
            MainMenu menu = Menu;
            Menu = null;
            Menu = menu;
            Bounds = Screen.PrimaryScreen.WorkingArea;
        }

        void start_Continue(object sender, EventArgs e)
        {
            browser = new FahrzeugBrowser();
            browser.ShowMaximized();
        }

        /// <summary>Removes the menu items a page has added.</summary>
        public static void HideMenu()
        {
            instance.Menu.MenuItems.Clear();
        }
    }
}
