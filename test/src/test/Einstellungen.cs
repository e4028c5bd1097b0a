/*
 * Settings page where the user enters serial port, baud rate and e-mail address, with an automatic
 * search for a port that delivers GPS data. Focus loads the fields from Config.instance, and the
 * OK button writes them back and returns to the main menu. The search calls tryConnect for each
 * port and baud. tryConnect opens the port and polls the finish flag, which port_DataReceived sets
 * on the serial event thread when a line starting with an NMEA RMC or GGA tag arrives. port,
 * finish, buffer and sw are therefore shared between the UI thread and that thread.
 */
using System;
using System.Drawing;
using System.Text;
using Fluid.Controls;
using System.IO;
using System.Windows.Forms;
using System.IO.Ports;

namespace test
{
	class Einstellungen : FluidPanel
	{
		/// <summary>
		/// Diagnostic log, open only during the automatic search and null otherwise; both threads
		/// write to it.
		/// </summary>
		TextWriter sw = null;

		SerialPort port = null;

		/// <summary>
		/// Set by the receive handler when a matching sentence arrives; tryConnect resets it and
		/// polls it.
		/// </summary>
		bool finish = false;

		/// <summary>
		/// Holds received text that has no newline yet, so a sentence split across two reads is
		/// still matched.
		/// </summary>
		string buffer = "";

		/// <summary>
		/// Raw read buffer; each read takes at most its 4000 bytes.
		/// </summary>
		byte[] bBuffer = new byte[4000];

		FluidTextBox tb_Baud;

		FluidTextBox tb_ComPort;

		FluidTextBox tb_EMail;

        FluidButton btn_AutomatischeSuche;


		/// <summary>
		/// Lays out three label/text-box pairs at 44-pixel steps and two bottom-anchored buttons on
		/// a 240×300 panel.
		/// </summary>
		protected override void InitControl()
		{
			base.InitControl();

			this.EnableDoubleBuffer = true;
			this.Bounds = new Rectangle(0, 0, 240, 300 );
			this.BackColor = Color.LightSteelBlue;
			this.GradientFill = true;
			this.GradientFillOffset = 30;
			this.ForeColor = Color.White;


			FluidLabel lbl_ComPort = new FluidLabel(Language.GetString("comport"), 3, 13, 228, 14);
			lbl_ComPort.LineAlignment = StringAlignment.Near;
			lbl_ComPort.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lbl_ComPort.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
			lbl_ComPort.ForeColor = System.Drawing.Color.SteelBlue;
			this.Controls.Add(lbl_ComPort);

			tb_ComPort = new FluidTextBox("", 3, 27, 228, 24);
			tb_ComPort.LineAlignment = StringAlignment.Near;
			tb_ComPort.Alignment = StringAlignment.Near;
			tb_ComPort.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tb_ComPort.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            tb_ComPort.ShowBorder = false;
			tb_ComPort.BackColor = Color.Transparent;
			this.Controls.Add(tb_ComPort);

			FluidLabel lbl_Baud = new FluidLabel(Language.GetString("BaudRate"), 3, 57, 228, 14);
			lbl_Baud.LineAlignment = StringAlignment.Near;
			lbl_Baud.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lbl_Baud.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
            lbl_Baud.ForeColor = System.Drawing.Color.SteelBlue;
			this.Controls.Add(lbl_Baud);

			tb_Baud = new FluidTextBox("", 3, 71, 228, 24);
			tb_Baud.LineAlignment = StringAlignment.Near;
			tb_Baud.Alignment = StringAlignment.Near;
			tb_Baud.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tb_Baud.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            tb_Baud.ShowBorder = false;
			tb_Baud.BackColor = Color.Transparent;
			this.Controls.Add(tb_Baud);

			FluidLabel lbl_EMail = new FluidLabel(Language.GetString("EMailAdresse"), 3, 101, 228, 14);
			lbl_EMail.LineAlignment = StringAlignment.Near;
			lbl_EMail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lbl_EMail.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
            lbl_EMail.ForeColor = System.Drawing.Color.SteelBlue;
			this.Controls.Add(lbl_EMail);

			tb_EMail = new FluidTextBox("", 3, 115, 228, 24);
			tb_EMail.LineAlignment = StringAlignment.Near;
			tb_EMail.Alignment = StringAlignment.Near;
			tb_EMail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tb_EMail.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            tb_EMail.ShowBorder = false;
			tb_EMail.BackColor = Color.Transparent;
			this.Controls.Add(tb_EMail);

            
            btn_AutomatischeSuche = new FluidButton(Language.GetString("AutomatischeSuche"), 20, 220, 200, 32);
            btn_AutomatischeSuche.Click +=new EventHandler(btn_AutomatischeSuche_Click);
			btn_AutomatischeSuche.ForeColor = Color.White;
			btn_AutomatischeSuche.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			this.Controls.Add(btn_AutomatischeSuche);

			FluidButton btn_OK = new FluidButton(Language.GetString("OK"), 20, 260, 200, 32);
			btn_OK.Click += new EventHandler(onButton_OK);
			btn_OK.ForeColor = Color.White;
			btn_OK.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			this.Controls.Add(btn_OK);

			tb_ComPort.Focus();
		}

        private void btn_AutomatischeSuche_Click(object sender, EventArgs e)
        {
            // The outer finally closes the log, restores the cursor and re-enables the button on
            // every exit, including the early returns on success.
            try
            {
                btn_AutomatischeSuche.Enabled = false;
                Cursor.Current = Cursors.WaitCursor;                
                try
                {
                    // The entered values are tried first, before the log exists. A non-numeric
                    // baud throws and is caught, which simply moves on to the search.
                    if (tryConnect(tb_ComPort.Text, int.Parse(tb_Baud.Text)))
                    {
                        Cursor.Current = Cursors.Default;
                        MessageDialog.Show(Language.GetString("WerteOk"), Language.GetString("OK"), "");
                        return;
                    }                    
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                }

                string path = Path.Combine(Form1.StartFolder, "comdiagnose.txt");
                // Synchronized because the receive handler writes to the same log from the serial
                // event thread.
                sw = TextWriter.Synchronized(new StreamWriter(path, false));
                // Bauds run from fastest to slowest, and every port is tried at one baud before
                // moving to the next. That makes nine times the port count attempts, each lasting
                // at most about five seconds.
                int[] bauds = { 115200, 57600, 38400, 28800, 19200, 14400, 9600, 4800, 2400 };                
                string[] ports = System.IO.Ports.SerialPort.GetPortNames();
                if (sw != null) sw.WriteLine("Available Comports:");

                foreach (string comport in ports)
                {
                    if (sw != null) sw.WriteLine(comport);
                }
                sw.WriteLine("");
        

                foreach (int baud in bauds)
                {
                    foreach (string comport in ports)
                    {
                        // The text boxes show the combination under test, and DoEvents repaints
                        // them. On success they already hold the found values, ready for the OK
                        // button to save.
                        tb_ComPort.Text = comport;
                        tb_Baud.Text = baud.ToString();
                        Application.DoEvents();
                        if (tryConnect(tb_ComPort.Text, int.Parse(tb_Baud.Text)))
                        {
                            Cursor.Current = Cursors.Default;

                            string text = string.Format(Language.GetMultilineString("SucheErfolgreich"), comport, baud);
                            MessageDialog.Show(text, Language.GetString("OK"), "");                            
                            return;
                        }
                       
                    }
                }

                if (sw != null)
                {
                    sw.WriteLine("-------------------------------");
                    sw.WriteLine("Automatische suche erfolglos!!!");
                }
                Cursor.Current = Cursors.Default;
                
                MessageDialog.Show(Language.GetString("SucheErfolglos"), Language.GetString("OK"), "");
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
                Cursor.Current = Cursors.Default;
                btn_AutomatischeSuche.Enabled = true;
            }
        }

        /// <summary>
        /// Returns true once the receive handler sees a matching sentence within 5000 ms of
        /// opening, and false on timeout or when Open throws. The handler is subscribed before Open
        /// so that data arriving right away is caught.
        /// </summary>
        private bool tryConnect(string comport, int baud)
        {
            try
            {


                string s = "Open " + comport + " Baud: " + baud;
                System.Diagnostics.Debug.WriteLine(s);
                if (sw != null)
                {
                    sw.WriteLine("------------------");
                    sw.WriteLine(s);
                }

                port = new SerialPort(comport, baud);


                try
                {
                    finish = false;
                    port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
                    port.Open();
                    port.ReadTimeout = 1000;

                }
                catch (Exception ex)
                {
                    // Unsubscribes on failure; the finally below still closes and disposes the
                    // port.
                    port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
                    if (sw != null) sw.WriteLine("Exception in port.Open: " + ex.Message);
                    System.Diagnostics.Debug.WriteLine(ex);
                    return false;
                }



                // Polls every 25 ms while pumping UI messages so the page stays responsive during
                // the wait.
                int start = Environment.TickCount;
                while (true)
                {
                    if (Environment.TickCount - start > 5000)
                    {
                        System.Diagnostics.Debug.WriteLine("Timeout");
                        if (sw != null) sw.WriteLine("Timeout");

                        return false;
                    }

                    if (finish)
                    {
                        return true;
                    }
                    System.Threading.Thread.Sleep(25);
                    Application.DoEvents();
                }
            }
            finally
            {
                // port is null here when the receive handler already matched a sentence and
                // disposed the port itself. The handler runs on the serial thread and can null it
                // at any moment, so it is read once.
                SerialPort p = port;
                if (p != null)
                {
                    p.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
                    p.Close();
                    p.Dispose();
                }
            }

        }



		private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			try
			{
				if (port == null) return;

                // Reads whatever is available, up to the buffer size, and appends it decoded with
                // the default encoding.
                int bytes = port.Read(bBuffer, 0, 4000);
				buffer += Encoding.Default.GetString(bBuffer, 0, bytes);



				// Extracts each complete line. Lines without a matching tag are dropped, and a
				// trailing partial line stays in buffer for the next event.
				while( true )
				{
					int p = buffer.IndexOf("\n");
					if (p >= 0)
					{
						string s = buffer.Substring(0, p);

						buffer = buffer.Substring(p + 1);

                        if (s.StartsWith("$GPRMC,") || s.StartsWith("$GPGGA,") )
                        {// ok!!!
                            if (sw != null)
                            {
                                sw.WriteLine("read:");
                                sw.WriteLine(s);
                                sw.WriteLine("Found!!!");                                
                            }
                            // The handler closes and nulls the port itself, so tryConnect's loop
                            // sees finish and its finally has nothing left to close. The break is
                            // required because port is now null.
                            finish = true;
                            port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
                            port.Close();
                            port.Dispose();
                            port = null;
                            break;
                        }																		
					}
					else
					{
						break;
					}
				}
			}
            catch (TimeoutException )
            {
                // Thrown by Read once the 1000 ms ReadTimeout passes; logged and otherwise
                // ignored.
                if (sw != null) sw.WriteLine("TimeoutException: ");
            }
			catch (Exception ex)
			{
                if (sw != null) sw.WriteLine("Exception: " + ex.ToString());
				System.Diagnostics.Debug.WriteLine(ex.ToString());
			}
		}


		/// <summary>
		/// Each time the page is shown, the back button is pointed at the main menu and the fields
		/// are reloaded from Config.instance. When no e-mail is stored, the device owner's e-mail
		/// is used instead.
		/// </summary>
		public override void Focus()
		{
			base.Focus();
            FahrzeugBrowser.pages.SetBackButton(Language.GetString("Zurück"), Pages.hauptmenuPage);


			tb_Baud.Text = Config.instance.baud.ToString(); 
			tb_ComPort.Text = Config.instance.comport;
			tb_EMail.Text = Config.instance.emailadresse;
			if (Config.instance.emailadresse.Length == 0)
                tb_EMail.Text = Microsoft.WindowsMobile.Status.SystemState.OwnerEmail;
			
		}

		/// <summary>
		/// Port and e-mail are assigned to Config.instance before the baud is parsed. If parsing
		/// fails, the baud box is cleared, a message is shown and the page stays open without
		/// calling Config.instance.Write.
		/// </summary>
		private void onButton_OK(object sender, EventArgs e)
		{
			Config.instance.comport = tb_ComPort.Text;

			Config.instance.emailadresse = tb_EMail.Text;

			try
			{
				Config.instance.baud = int.Parse(tb_Baud.Text);
			}
			catch (Exception )
			{
				tb_Baud.Text = "";
				MessageDialog.Show(Language.GetString("BaudZahl"), Language.GetString("OK"), "");
				return;
			}



			Config.instance.Write();

            FahrzeugBrowser.pages.Switch(Pages.hauptmenuPage, Transition.ShiftRight);
		}

	}
}
