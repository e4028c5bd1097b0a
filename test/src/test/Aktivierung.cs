/*
 * Lets the user enter a serial number and an activation code, shows the device id, and activates
 * in one of two ways: by posting the device id and serial to a server, or by checking typed values
 * locally. InitControl builds the fixed 240-by-300 layout once. Focus refreshes the fields from
 * Config.instance each time the panel is shown. Both activation handlers parse the fields as uint
 * and switch to the main menu page on success. Config.instance is the state shared with the rest
 * of the program, and only a successful activation persists it from here.
 */
namespace test
{
    using System;
    using System.Data.SqlServerCe;
    using System.Drawing;
    using System.Windows.Forms;
    using Fluid.Controls;

    internal class Aktivierung : FluidPanel
    {
        /// <summary>
        /// Holds the activation code; filled from Config.instance.activierung and overwritten with
        /// the server's code after a successful automatic activation.
        /// </summary>
        private FluidTextBox tb_Aktivierung;
        /// <summary>
        /// Serial number field; its trimmed text must parse as uint for either activation handler
        /// to succeed.
        /// </summary>
        private FluidTextBox tb_Serial;
        private FluidButton btn_AutomatischeAktivierung;
        /// <summary>
        /// Display of the hex device id; it is created empty and only set in Focus.
        /// </summary>
        private FluidLabel lb_DeviceId;

        /// <summary>
        /// Builds the controls top to bottom at fixed y positions, each small 7-point caption label
        /// sitting above the value it names; the two buttons at y 220 and 260 are anchored to the
        /// bottom.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();
            this.Bounds = new System.Drawing.Rectangle(0, 0, 240, 300);
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.GradientFill = true;
            this.GradientFillOffset = 30;
            this.ForeColor = System.Drawing.Color.White;
            FluidLabel fluidLabel = new FluidLabel(Language.GetString("Seriennummer"), 3, 13, 228, 14);
            fluidLabel.LineAlignment = System.Drawing.StringAlignment.Near;
            fluidLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            fluidLabel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7F, System.Drawing.FontStyle.Regular);
            fluidLabel.ForeColor = System.Drawing.Color.SteelBlue;
            this.Controls.Add(fluidLabel);
            // Initial text comes from Config.instance; Focus later reloads both fields from the
            // same source.
            this.tb_Serial = new FluidTextBox(Config.instance.serial.ToString(), 3, 27, 228, 24);
            this.tb_Serial.LineAlignment = System.Drawing.StringAlignment.Near;
            this.tb_Serial.Alignment = System.Drawing.StringAlignment.Near;
            this.tb_Serial.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.tb_Serial.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10F, System.Drawing.FontStyle.Bold);
            this.tb_Serial.ShowBorder = false;
            this.tb_Serial.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tb_Serial);
            fluidLabel = new FluidLabel(Language.GetString("Aktivierungscode"), 3, 57, 228, 14);
            fluidLabel.LineAlignment = System.Drawing.StringAlignment.Near;
            fluidLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            fluidLabel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7F, System.Drawing.FontStyle.Regular);
            fluidLabel.ForeColor = System.Drawing.Color.SteelBlue;
            this.Controls.Add(fluidLabel);
            this.tb_Aktivierung = new FluidTextBox(Config.instance.activierung.ToString(), 3, 71, 228, 24);
            this.tb_Aktivierung.LineAlignment = System.Drawing.StringAlignment.Near;
            this.tb_Aktivierung.Alignment = System.Drawing.StringAlignment.Near;
            this.tb_Aktivierung.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.tb_Aktivierung.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10F, System.Drawing.FontStyle.Bold);
            this.tb_Aktivierung.ShowBorder = false;
            this.tb_Aktivierung.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tb_Aktivierung);
            fluidLabel = new FluidLabel(Language.GetString("Geräteid"), 3, 101, 228, 14);
            fluidLabel.LineAlignment = System.Drawing.StringAlignment.Near;
            fluidLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            fluidLabel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7F, System.Drawing.FontStyle.Regular);
            fluidLabel.ForeColor = System.Drawing.Color.SteelBlue;
            this.Controls.Add(fluidLabel);
            this.lb_DeviceId = new FluidLabel("", 3, 115, 228, 24);
            this.lb_DeviceId.LineAlignment = System.Drawing.StringAlignment.Near;
            this.lb_DeviceId.Alignment = System.Drawing.StringAlignment.Near;
            this.lb_DeviceId.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.lb_DeviceId.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10F, System.Drawing.FontStyle.Bold);
            this.lb_DeviceId.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lb_DeviceId);
            // The caption and the manual activation address are joined with CRLF so they render on
            // two lines in the 28-pixel-high label.
            fluidLabel = new FluidLabel(Language.GetString("ManuelleAktivierung")+":\r\nhttp://www.activation-site.example/aktivierung.php", 3, 145, 228, 28);
            fluidLabel.LineAlignment = System.Drawing.StringAlignment.Near;
            fluidLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            fluidLabel.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7F, System.Drawing.FontStyle.Regular);
            fluidLabel.ForeColor = System.Drawing.Color.SteelBlue;
            this.Controls.Add(fluidLabel);
            this.btn_AutomatischeAktivierung = new FluidButton(Language.GetString("AutomatischeAktivierung"), 20, 220, 200, 32);
            this.btn_AutomatischeAktivierung.Click += new System.EventHandler(this.btn_AutomatischeAktivierung_Click);
            this.btn_AutomatischeAktivierung.ForeColor = System.Drawing.Color.White;
            this.btn_AutomatischeAktivierung.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.Controls.Add(this.btn_AutomatischeAktivierung);
            FluidButton fluidButton = new FluidButton(Language.GetString("OK"), 20, 260, 200, 32);
            fluidButton.Click += new System.EventHandler(onButton_OK);
            fluidButton.ForeColor = System.Drawing.Color.White;
            fluidButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.Controls.Add(fluidButton);
            tb_Serial.Focus();
        }

        /// <summary>
        /// Posts the url-escaped hex device id and the serial as form data, takes the code between
        /// 'activationcode:[' and the next ']', and accepts it only if DeviceID.DeviceID.Aktiviert
        /// confirms it for the parsed serial. Any other outcome shows the last value of res, which
        /// is either the raw response or the extracted code. Parse and substring exceptions are not
        /// caught here; the finally block still restores the cursor before they leave the method.
        /// </summary>
        private void btn_AutomatischeAktivierung_Click(object sender, System.EventArgs e)
        {
            string res = "";
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // EscapeDataString keeps characters such as & or = in the values from breaking the
                // key=value&key=value body.
                string Data = "deviceid=" + System.Uri.EscapeDataString(DeviceID.DeviceID.GetDeviceIDHex());
                Data += "&serial=" + System.Uri.EscapeDataString(tb_Serial.Text);
                res = AuswertungListBox.Post("http://www.activation-site.example/akt.php", Data);
                string start = "activationcode:[";
                // The marker must appear past index 0 of the response; otherwise res keeps the
                // full response, which is then shown as the message.
                if (res.IndexOf(start) > 0)
                {
                    // Example: for the response 'ok activationcode:[4711]', p1 points just after
                    // '[', p2 at ']', and res becomes '4711'.
                    int p1 = res.IndexOf(start) + start.Length;
                    int p2 = res.IndexOf("]", p1);
                    res = res.Substring(p1, p2 - p1);
                    // Both parses throw on non-numeric text or values above 4294967295, and the
                    // exception escapes to the caller.
                    uint serial = uint.Parse(tb_Serial.Text.Trim());
                    uint akt = uint.Parse(res);
                    if (DeviceID.DeviceID.Aktiviert(serial, akt))
                    {
                        // The code goes into the field first because Write parses both fields from
                        // their text.
                        tb_Aktivierung.Text = akt.ToString();
                        res = Language.GetString("AktErfolgreich");
                        MessageDialog.Show(res, Language.GetString("OK"), "");
                        Write();
                        FahrzeugBrowser.pages.Switch(Pages.hauptmenuPage, Transition.SlideInFromBottom);
                        // Returning here skips the message below, so success is reported only
                        // once.
                        return;
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Reached on every failed path that threw nothing: no marker found, or the server's
            // code rejected.
            MessageDialog.Show(res, Language.GetString("OK"), "");
        }

        /// <summary>
        /// Parses both fields into Config.instance and persists them through Config.instance.Write.
        /// If either parse fails it returns false without persisting, though a serial parsed before
        /// a failing code is already assigned in memory.
        /// </summary>
        private bool Write()
        {
            try
            {
                Config.instance.serial = uint.Parse(tb_Serial.Text.Trim());
                Config.instance.activierung = uint.Parse(tb_Aktivierung.Text.Trim());
            }
            catch (System.Exception)
            {
                return false;
            }
            Config.instance.Write();
            return true;
        }

        /// <summary>
        /// Runs each time the panel becomes active: it points the back button at the main menu and
        /// reloads every field from Config.instance and the device, discarding edits that were
        /// never saved.
        /// </summary>
        public override void Focus()
        {
            base.Focus();
            FahrzeugBrowser.pages.SetBackButton(Language.GetString("Zurück"), Pages.hauptmenuPage);
            tb_Aktivierung.Text = Config.instance.activierung.ToString();
            tb_Serial.Text = Config.instance.serial.ToString();
            lb_DeviceId.Text = DeviceID.DeviceID.GetDeviceIDHex();
        }

        /// <summary>
        /// Checks manually typed values. Each field is parsed into Config.instance in turn, and the
        /// first one that fails shows its own error and stops. Both parsed values stay in
        /// Config.instance even when the check fails, but they are only written to storage on
        /// success.
        /// </summary>
        void onButton_OK(object sender, System.EventArgs e)
        {
            try
            {
                Config.instance.serial = uint.Parse(tb_Serial.Text.Trim());
            }
            catch (System.Exception)
            {
                MessageDialog.Show(Language.GetString("SeriennummerFalsch"), Language.GetString("OK"), "");
                return;
            }
            try
            {
                Config.instance.activierung = uint.Parse(tb_Aktivierung.Text.Trim());
            }
            catch (System.Exception)
            {
                MessageDialog.Show(Language.GetString("AktFalsch"), Language.GetString("OK"), "");
                return;
            }
            // Called only after both fields parsed and were assigned to Config.instance.
            if (DeviceID.DeviceID.Aktiviert())
            {
                string t = Language.GetString("AktErfolgreich");
                MessageDialog.Show(t, Language.GetString("OK"), "");
                Write();
                FahrzeugBrowser.pages.Switch(Pages.hauptmenuPage, Transition.SlideInFromBottom);
            }
            else
            {
                MessageDialog.Show(Language.GetMultilineString("SnAktFalsch"), Language.GetString("OK"), "");
            }
        }
    }
}
