/*
 * Builds the main menu panel, with a title label, four stacked buttons for activation, settings,
 * start and exit, and a small service label at the bottom. Each button click passes control to the
 * shared page browser in FahrzeugBrowser.pages, or ends the application. InitControl must run
 * before Focus, because Focus reads the btnStart and btnAktivierung fields that InitControl
 * creates. Each time the panel gains focus, it checks the configured COM port and the activation
 * state again, and updates those two buttons.
 */
using System;
using System.Text;
using Fluid.Controls;
using System.Drawing;
using System.Windows.Forms;

namespace test
{
    class Hauptmenu : FluidPanel
    {
        /// <summary>
        /// Only these two buttons are fields, because Focus later changes their Enabled and Visible
        /// state. The other controls are locals that only exist during InitControl.
        /// </summary>
        FluidButton btnStart = null;
        FluidButton btnAktivierung = null;

        protected override void InitControl()
        {
            base.InitControl();
            base.EnableDoubleBuffer = true;
            // The panel has a fixed size of 240x300, and every button and the service label are
            // anchored to the bottom-left.
            base.Bounds = new Rectangle(0, 0, 240, 300);
            this.BackColor = Color.LightSteelBlue;
            base.GradientFill = true;
            base.GradientFillOffset = 30;
            this.ForeColor = Color.White;
            // The title shows the version string from Form1 and fills the top 30 pixels.
            FluidLabel txt = new FluidLabel("Drag Racing Mobile "+Form1.version, 3, 1, 240, 30);
            txt.LineAlignment = StringAlignment.Center;

            txt.Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Regular);
            txt.ForeColor = Color.Red;

            base.Controls.Add(txt);

            // The buttons sit at y 70, 110, 150 and 190. Each is 32 high, which leaves an 8 pixel
            // gap between neighbours.
            btnAktivierung = new FluidButton(Language.GetString("Aktivierung"), 20, 70, 200, 32);
            btnAktivierung.Click+=new EventHandler(btnAktivierung_Click);
            btnAktivierung.ForeColor = Color.White;
            btnAktivierung.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            base.Controls.Add(btnAktivierung);

            FluidButton btnConf = new FluidButton(Language.GetString("Einstellungen"), 20, 110, 200, 32);
            btnConf.Click += new EventHandler(onButton_einstellungen);
            btnConf.ForeColor = Color.White;
            btnConf.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            base.Controls.Add(btnConf);

            btnStart = new FluidButton(Language.GetString("Start"), 20, 150, 200, 32);
            btnStart.Click += new EventHandler(onButton_Start);
            btnStart.ForeColor = Color.White;
            btnStart.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // Start stays disabled until a COM port is configured. Focus checks this each time the
            // panel is shown, so returning from the settings can enable it.
            btnStart.Enabled = false;
            base.Controls.Add(btnStart);

            FluidButton btnBeenden = new FluidButton(Language.GetString("Beenden"), 20, 190, 200, 32);
            btnBeenden.Click += new EventHandler(onButton_beenden);
            btnBeenden.ForeColor = Color.White;
            btnBeenden.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            base.Controls.Add(btnBeenden);

            // The label starts at y 225, just below the exit button, which ends at 222. Its text
            // is the localized service string followed by a web address on a second line.
            FluidLabel txtService = new FluidLabel(Language.GetString("Service.php") + "\nhttp://www.service-portal.example/service.php", 3, 225, 228, 50);
            txtService.LineAlignment = StringAlignment.Near;
            txtService.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            txtService.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            txtService.ForeColor = Color.SteelBlue;

            base.Controls.Add(txtService);
        }

        void btnAktivierung_Click(object sender, EventArgs e)
        {
            // The activation page slides in from the right.
            FahrzeugBrowser.pages.Switch(Pages.aktivierungsPage, Transition.SlideLeft);
        }

        public override void Focus()
        {
            base.Focus();
            // This panel only ever enables the button; nothing here disables it again.
            if (Config.instance.comport.Length > 0) btnStart.Enabled = true;

            // Uses the uncached activation check, unlike the clock screen, so a fresh activation
            // hides the button straight away.
            if (DeviceID.DeviceID.Aktiviert())
            {
                // The button stays hidden on later visits, because nothing in this panel makes it
                // visible again.
                btnAktivierung.Visible = false;
            }
            else
            {
                // The demo notice is shown once per instance of this panel, not on every return to
                // the menu.
                if (!aktivierungsboxshown)
                {
                    aktivierungsboxshown = true;
                    MessageDialog.Show(Language.GetString("DemoLong") + "\n", "OK", "");
                }
            }
        }
        bool aktivierungsboxshown = false;
        void onButton_beenden(object sender, EventArgs e)
        {
            // This ends the whole application, not just this page.
            Application.Exit();
        }
        void onButton_Start(object sender, EventArgs e)
        {
            // Moves on to the next page in the page sequence.
            FahrzeugBrowser.pages.Forward();
        }
        void onButton_einstellungen(object sender, EventArgs e)
        {
            FahrzeugBrowser.pages.Switch(Pages.einstellungPage, Transition.SlideLeft);
        }
    }
}
