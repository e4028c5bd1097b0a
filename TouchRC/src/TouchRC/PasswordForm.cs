/*
 * Creates the application's full-screen Windows CE window and launches the first screen. The
 * constructor records itself as Instance, loads AppSettings, and can keep the device awake with a
 * repeating timer. It strips the window chrome and sizes the Fluid host to the primary screen. It
 * then stores widescreen and scaled resolution values in AppSettings, sets the default theme and
 * shows a ComputerSelectionPanel. Native coredll calls reset the idle timer and minimize the
 * window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Drawing;
using System.Runtime.InteropServices;
using Fluid.Controls;
using TouchRC.Logic;
using TouchRC.Themes;

namespace TouchRC
{
    public class PasswordForm : Form
    {
        /// <summary>
        /// Matches DisplayErrorMethod's signature, so that method can be wrapped in this delegate.
        /// </summary>
        public delegate void DisplayError(string error);

        /// <summary>
        /// Windows CE device power states, from D0 (full on) to D4 (off), used as
        /// SetPowerRequirement's state argument.
        /// </summary>
        public enum CEDevicePowerState
        {
            D0,
            D1,
            D2,
            D3,
            D4
        }

        private const Int32 SW_MINIMIZED = 6;
        private System.Windows.Forms.MainMenu mainMenu1;
        private FluidHost Host;
        /// <summary>
        /// Set by every constructor call, so Instance returns the latest form, or null before one
        /// exists.
        /// </summary>
        private static PasswordForm m_Instance;
        private System.ComponentModel.IContainer components = null;

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern IntPtr SetPowerRequirement(String device, CEDevicePowerState ceDevicePowerState,
                                                         UInt32 deviceFlags, IntPtr systemState, UInt64 stateFlags);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern Int32 ReleasePowerRequirement(IntPtr handle);

        [DllImport("coredll.dll")]
        private static extern Int32 ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern void SystemIdleTimerReset();


        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.Host = new Fluid.Controls.FluidHost();
            this.SuspendLayout();
            // 
            // Host
            // 
            this.Host.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Host.Location = new System.Drawing.Point(0, 0);
            this.Host.Name = "Host";
            this.Host.Size = new System.Drawing.Size(240, 268);
            this.Host.TabIndex = 0;
            this.Host.Text = "fluidHost1";
            // 
            // PasswordForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.Host);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "PasswordForm";
            this.Text = "TouchRC";
            this.ResumeLayout(false);
        }

        public static PasswordForm Instance
        {
            get { return m_Instance; }
        }

        public PasswordForm()
        {
            InitializeComponent();

            m_Instance = this;

            AppSettings.Aquire();

            if (AppSettings.BacklightAlwaysOn)
            {
                // Every 10 seconds the tick resets the system idle timer, so the device does not
                // count as idle.
                Timer secondtimer = new Timer();
                secondtimer.Interval = 10000;
                secondtimer.Tick += timer_Tick;
                secondtimer.Enabled = true;
            }

            this.Menu = null;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            this.Text = "TouchRC";

            Host.Bounds = Screen.PrimaryScreen.Bounds;

            // Both values are device pixels; the stored ScreenResolution divides each by
            // Host.ScaleFactor.Width, e.g. 480 at factor 2 becomes 240.
            int height = Screen.PrimaryScreen.Bounds.Height;
            int width = Screen.PrimaryScreen.Bounds.Width;
            double aspectRatio = ((double) height/width);

            // Exact double match: height 800 and width 480 give 1.6666666666666667, and 480 by 800
            // gives 0.6, while 320 by 240 gives 1.333 and stays non-widescreen.
            if (aspectRatio == 0.6 || aspectRatio == 1.6666666666666667)
                AppSettings.IsWidescreen = true;

            //Using the FluidLabel we need to convert the x, y, width, height to CF app equavlents
            AppSettings.ScreenResolution = new Rectangle(Screen.PrimaryScreen.Bounds.X, Screen.PrimaryScreen.Bounds.Y,
                                                         (int) (Screen.PrimaryScreen.Bounds.Width/Host.ScaleFactor.Width),
                                                         (int)
                                                         (Screen.PrimaryScreen.Bounds.Height/Host.ScaleFactor.Width));

            Theme.CurrentTheme = new DefaultTheme();

            Host.BackColor = System.Drawing.Color.Empty;

            ComputerSelectionPanel computerSelection = new ComputerSelectionPanel();
            computerSelection.RefreshValues();
            computerSelection.ShowMaximized();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            SystemIdleTimerReset();
        }

        public void DisplayErrorMethod(string error)
        {
            MessageDialog.Show(error, "Ok", null);
        }

        public void Hide()
        {
            // Minimizes through the native ShowWindow rather than hiding the control.
            PasswordForm.ShowWindow(this.Handle, SW_MINIMIZED);
        }
    }
}
