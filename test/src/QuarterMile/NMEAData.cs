/*
 * Turns NMEA 0183 GPS sentences into positions and fix status for a Calc, either live from a
 * serial port or by replaying a stored log file. Start opens the port, with Reset creating a fresh
 * Calc and log writer, and port_DataReceived splits the incoming text into lines. LoadData instead
 * reads the file and spaces its RMC lines in time. Both paths pass RMC and GGA lines to
 * HandleNMEA, which checks the checksum and updates Satteliten, hdop and calc. The run flag,
 * cleared by Stop, makes both paths stop feeding data, and Close releases the port and the writer.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.IO;

namespace QuarterMile
{
    public class NMEAData
    {
        private delegate void CalcInvoker(Calc c);
        /// <summary>
        /// Replaced by LoadData and by each Reset, so every replay or port opening starts with an
        /// empty Calc; HandleNMEA does nothing while it is null.
        /// </summary>
        public Calc calc;

        /// <summary>
        /// Windows CE call that resets the system idle timer; it runs after each serial read so the
        /// device is kept from suspending while GPS data keeps arriving.
        /// </summary>
        [DllImport("coredll", EntryPoint = "SystemIdleTimerReset")]
        private static extern void SystemIdleTimerReset();

        /// <summary>
        /// Cleared by Stop and set again by LoadData; the replay loop, HandleNMEA and the serial
        /// handler all stop processing once it is false.
        /// </summary>
        private bool run = true;

        /// <summary>
        /// -1 until a GGA sentence has been handled, 0 after a GGA without fix quality "1",
        /// otherwise the satellite count from the last GGA with a fix.
        /// </summary>
        public int Satteliten = -1;
        /// <summary>
        /// HDOP from the last GGA with fix quality "1"; it keeps its old value when the fix is
        /// lost.
        /// </summary>
        public double hdop = 0;

        /// <summary>
        /// Fixed culture so numbers with '.' as the decimal point parse the same whatever the
        /// device's regional settings.
        /// </summary>
        System.Globalization.CultureInfo CI = new System.Globalization.CultureInfo("en-US", false);

        /// <summary>
        /// Set only when the fifth attempt in Start fails; Reset clears it at the start of each
        /// attempt.
        /// </summary>
        public bool OpenComportFailed = false;

        public NMEAData()
        {
            System.Diagnostics.Debug.WriteLine("new NMEAData");
        }

        /// <summary>
        /// Clearing run first means a line still in flight is dropped by HandleNMEA before Close
        /// tears down the port and writer.
        /// </summary>
        public void Stop()
        {
            run = false;
            Close();
        }



        /// <summary>
        /// Builds the path from the root plus the first storage card's name, e.g. a card folder
        /// "SD" gives "\SD\log.txt"; with no card the result is "\log.txt".
        /// </summary>
        public string GetLogfileFileName()
        {
            string fileName = @"\";
            string[] sds = GetStorageCardNames();
            if (sds.Length > 0)
                fileName += sds[0];

            fileName=Path.Combine(fileName, "log.txt");

            return fileName;
        }

        /// <summary>
        /// Replays a recorded log on the calling thread, feeding its RMC and GGA lines to
        /// HandleNMEA with RMC lines spaced 200 ms apart; it returns when the file ends, Stop
        /// clears run, or calc becomes null.
        /// </summary>
        public void LoadData()
        {
            StreamReader sr = null;
            try
            {
                calc = new Calc();

                run = true;
                string fileName = GetLogfileFileName();

                sr = new StreamReader(fileName);

                // Zero means no RMC line has been seen yet; afterwards it holds the tick count
                // taken after the last paced line.
                int lastcall = 0;
                int replaystart = 0;
                // Starts at -2 so the first RMC line moves it to -1 and the second to 0, which
                // gives the first paced line an offset of zero from replaystart.
                int sec = -2;
                while (sr.Peek() != -1 && run)
                {
                    // calc can be cleared while replay runs on this thread; the loop then ends
                    // without reading further, and finally closes the reader.
                    if(calc == null)
                        return;
                    string line = sr.ReadLine();
                    if (line.StartsWith("$GPRMC,"))
                    {
                        sec++;
                        if (lastcall > 0)
                        {
                            int now = Environment.TickCount;
                            // Replay pacing: each RMC sentence is due 200 ms after the previous
                            // one, measured from replaystart, the moment replay began. With sec = 3
                            // and now - replaystart = 500 ms, the wait is 200 - (500 - 600) = 300
                            // ms, so early sentences wait and late ones run at once.
                            int waittime = 200 - (now - (replaystart + sec * 200));
                            if (waittime > 0)
                            {
                                System.Threading.Thread.Sleep(waittime);
                                int realtime = Environment.TickCount - replaystart;
                                System.Diagnostics.Debug.WriteLine("Wait : " + waittime + " / time = " + realtime.ToString());
                            }
                            lastcall = Environment.TickCount;
                        }
                        else
                        {
                            // The first RMC line waits 950 ms before being handled, and the time
                            // after that wait becomes the base for all later deadlines.
                            System.Threading.Thread.Sleep(950);
                            lastcall = Environment.TickCount;
                            replaystart = lastcall;
                        }


                        HandleNMEA(line);


                    }
                    else
                        if (line.StartsWith("$GPGGA,"))
                        {
                            // GGA lines are not paced, so each one is handled right after the RMC
                            // line before it has finished waiting.
                            HandleNMEA(line);
                        }
                }
                System.Diagnostics.Debug.WriteLine("End of file");
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or a parse error that HandleNMEA does not
                // catch, ends the replay with the exception text in a message box.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            finally
            {
                // Runs on every exit, including the early return when calc is cleared.
                if (sr != null) sr.Close();
            }
        }
        /// <summary>
        /// Log of raw serial activity, opened by Reset and closed by Close; while it is null the
        /// serial handler discards incoming data.
        /// </summary>
        StreamWriter sw = null;
        SerialPort port = null;
        /// <summary>
        /// Text received but not yet ended by a newline; it carries partial sentences from one
        /// DataReceived event to the next.
        /// </summary>
        private string buffer = "";
        /// <summary>
        /// Each read uses at most 500 bytes of this array.
        /// </summary>
        private byte[] bBuffer = new byte[4000];

        /// <summary>
        /// Checks the checksum of an NMEA sentence.
        /// </summary>
        /// <param name="sentence">NMEA sentence.</param>
        /// <returns>True if the checksum matches.</returns>
        private bool IsValid(string sentence)
        {
            // The text after '*' is the sent checksum; Trim removes a trailing '\r' left by the
            // serial line split. With no '*', IndexOf gives -1 and the whole sentence is compared,
            // so the check fails.
            string check = sentence.Substring(sentence.IndexOf("*") + 1).ToUpper().Trim();
            string calcchk =GetChecksum (sentence).ToUpper ();
            return check == calcchk ;
        }
        /// <summary>
        /// XORs every character between the leading '$' and the '*' and returns two upper-case hex
        /// digits, e.g. "AB" gives 0x41 ^ 0x42 = 0x03, returned as "03". A character above 255
        /// makes Convert.ToByte throw.
        /// </summary>
        private string GetChecksum(string sentence)
        {
            Int32 chksum = 0;
            int i;
            for (i = 0; i < sentence.Length; i++)
            {
                char ch = sentence[i];
                if (ch == '*') 
                {
                    break;
                }
                else if (ch == '$') 
                {
                    // ignore the dollar sign
                } 
                else 
                {
                    if (chksum == 0) 
                    {
                        // is the first XOR-Operation - take the char
                        chksum = System.Convert.ToByte(ch);
                    } 
                    else 
                    {
                        // XOR-Operation
                        chksum ^= System.Convert.ToByte(ch);
                    }
                }
            }
            return chksum.ToString ("X2");
        }
        /// <summary>
        /// Drops the line after Stop, while calc is null, or when the checksum fails; fields are
        /// then read by position from the comma split, with the checksum still attached to the last
        /// field.
        /// </summary>
        private void HandleNMEA(string line)
        {
            if (!run)
                return;

                if (calc == null)
                    return;
            
            //Prüfe Prüfsumme 
            if (!IsValid(line))
                return;

            string[] fields = line.Split(',');

            if (line.StartsWith("$GPGGA,"))
            {
                if (fields.Length > 7)
                {
                    
                    // Field 6 is the GGA fix quality, field 7 the satellites used and field 8 the
                    // HDOP; any quality other than "1" counts as no fix and sets the count to 0.
                    if (fields[6] == "1")
                    {
                        Satteliten = int.Parse(fields[7], CI);
                        hdop = double.Parse(fields[8], CI);
                        calc.SetDOP(hdop);
                    }
                    else
                        Satteliten = 0;
                }
            }
            else
                if (line.StartsWith("$GPRMC,"))
                {
                    if (fields.Length > 7)
                    {
                        // Field 2 is the RMC status; only "A" (active) lines produce a position,
                        // others are ignored.
                        if (fields[2] == "A")
                        {
                            try
                            {

                                // Data Active   
                                Position p = new Position();
                                
                                string sm = "0";
                                string timefield = fields[1];
                                // Field 1 is hhmmss with an optional fraction; sm holds the
                                // fraction digits, or "0" when there are none.
                                int i = timefield.IndexOf(".");
                                if (i > 0)
                                {
                                    sm = fields[1].Substring (i + 1) ;
                                }

                                // Retrieve Time, degree, latitude, Direction
                                Int32 time = 0;
                                Int32 hour = Convert.ToInt32(timefield.Substring(0, 2)); //hour
                            Int32 minute = Convert.ToInt32(timefield.Substring(2, 2)); //minute
                            Int32 second = Convert.ToInt32(timefield.Substring(4, 2)); //second
                                Int32 dec_second1 = Convert.ToInt32(sm.Substring(0, 1));//tenth of a second

                            Int32 dec_second2 = 0;
                                if (sm.Length > 1)
                                    dec_second2 = Convert.ToInt32(sm.Substring(1, 1));//hundredth of a second 

                            //Calculated time -> in milliseconds
                                time += dec_second2 * 10 ;
                                time += dec_second1 * 100;
                                time += second * 1000 ;
                                
                                time += minute * 60 * 1000 ;
                                time += hour * 60 * 60 * 1000 ;
                                // Time of day in milliseconds, e.g. "123519.25" gives 12*3600000 +
                                // 35*60000 + 19*1000 + 2*100 + 5*10 = 45319250; at most two
                                // fraction digits are used.
                                p.time = time;
                                // Calculated Lat coordinate -> WGS84
                                p.lat = GetWGS84(fields[3]);
                                // Calculated Lng coordinate -> WGS84
                                p.lng = GetWGS84(fields[5]);
                                // Retrieved speed
                                p.kmh = double.Parse(fields[7], CI) * 1.85169186465;
                                // Latitude and longitude come from fields 3 and 5 and speed from
                                // field 7, which is in knots and is scaled to km/h; the hemisphere
                                // letters in fields 4 and 6 are not read.
                                calc.NewPos (p ); 
                            }
                            catch (Exception ex)
                            {
                                // A malformed field in an RMC line only drops that position; the
                                // line and exception go to debug output.
                                System.Diagnostics.Debug.WriteLine(line + "\r\n" + ex.ToString());
                                
                                
                            }
                        }
                    }
              }
        }
        /// <summary>
        /// Function for converting common GPS to WGS84
        /// </summary>
        private double GetWGS84(string coordinate)
        {
            // Input is degrees followed by two whole-minute digits and decimal minutes, so the
            // split falls two characters before the '.'; "4807.038" gives 48 + 7.038/60 ≈ 48.1173
            // and "01131.000" gives 11 + 31/60 ≈ 11.5167. Without a '.', Substring throws, which
            // the RMC handler catches.
            int i = coordinate.IndexOf(".");

            string deg = coordinate.Substring(0, i - 2);
            string min = coordinate.Substring(i - 2);

            double degrees = double.Parse(deg, CI);
            double minutes = double.Parse(min, CI);
            return degrees + minutes / 60;
        }

        private void RefreshLables(Calc calc)
        {

        }
        #region PortHandling
        /// <summary>
        /// Tries up to five times to open the port; each attempt first closes any previous port and
        /// writer, then Reset starts a new Calc and log file, so a failure in either counts as a
        /// failed attempt.
        /// </summary>
        public void Start()
        {
            
            for (int i = 0; i < 5; i++)
            {
                Close();
                try
                {

                    Reset();
                    port = new SerialPort(test.Config.instance.comport , test.Config.instance.baud );
                    // Reads in port_DataReceived give up after one second without data.
                    port.ReadTimeout = 1000;
                    port.NewLine = "*";
                    port.DataReceived += new SerialDataReceivedEventHandler(port_DataReceived);
                    port.Open();
                    break;
                }
                catch (Exception e)
                {
                    if (i == 4)
                        OpenComportFailed = true;
                    System.Diagnostics.Debug.WriteLine(e.ToString());
                }
            }
        }
        /// <summary>
        /// SerialPort raises this on a worker thread, not the UI thread, so it shares run, calc,
        /// Satteliten and hdop with the threads that read them.
        /// </summary>
        private void port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (sw == null)
                    return;

                if (run == false)
                    return;

                // Up to 500 bytes per event are decoded with the system default code page and
                // appended to buffer.
                int read = port.Read(bBuffer, 0, 500);
                buffer += System.Text.Encoding.Default.GetString(bBuffer, 0, read);



                sw.WriteLine("read: " + read.ToString() + " T:" + Environment.TickCount.ToString());


                while (this.run)
                {
                    // Each complete line up to '\n' is cut from the front of buffer, and whatever
                    // follows the last '\n' stays for the next event; only RMC and GGA lines are
                    // handled and written to the log.
                    int index = this.buffer.IndexOf("\n");
                    if (index >= 0)
                    {
                        string nmea = this.buffer.Substring(0, index);
                        this.buffer = this.buffer.Substring(index + 1);

                        if (nmea.StartsWith("$GPRMC,") || nmea.StartsWith("$GPGGA,"))
                        {
                            System.Diagnostics.Debug.WriteLine(Environment.TickCount);
                            HandleNMEA(nmea);
                            sw.WriteLine(nmea);
                        }

                    }
                    else
                        break;
                }
                SystemIdleTimerReset();
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex .ToString ());
                // After an error the handler pauses 200 ms on the event thread before returning.
                System.Threading.Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Gives each port opening a fresh Calc and a new log writer. In debug mode the file goes
        /// to the first storage card with a yyMMddHHmmss stamp in its name, so sessions do not
        /// overwrite each other; otherwise log.txt in the start folder is rewritten each time.
        /// </summary>
        private void Reset()
        {
            OpenComportFailed = false;
            calc = new Calc();
            if (sw != null)
            {
                sw.Close();
            }
            string fileName = @"\";
            if (test.Config.instance.debug)
            {
                string[] sds = GetStorageCardNames();
                if (sds.Length > 0)
                    fileName += sds[0];
                fileName=Path.Combine(fileName, "log" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt");
            }
            else
            {
                fileName=Path.Combine(test.Form1.StartFolder, "log.txt");
            }
            sw = new StreamWriter(fileName);
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// The handler is detached before the port closes so no event arrives for a disposed port,
        /// and sw is nulled so a late event returns at once.
        /// </summary>
        private void Close()
        {
            if (port != null)
            {
                port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
                port.Close();
                port.Dispose();
                port = null;
            }
            if (sw != null)
            {
                sw.Close();
                sw = null;
            }
        }

        
        #endregion



        
        #region Storage Cards
        /// <summary>
        /// Root folders with both the Temporary and Directory attributes are taken as storage
        /// cards, in the order GetDirectories returns them; the result is empty when there are
        /// none, and callers here use only the first.
        /// </summary>
        public static string[] GetStorageCardNames()
        {
            // Get the folders on the device
            System.Collections.ArrayList storageCards = new System.Collections.ArrayList();

            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo("\\");
            System.IO.FileAttributes tempDir = System.IO.FileAttributes.Temporary |
                System.IO.FileAttributes.Directory;
            // Find the Temporary Directories
            System.IO.DirectoryInfo[] dirs = dirInfo.GetDirectories();
            for (int i = 0; i < dirs.Length; i++)
            {
                System.IO.DirectoryInfo dir = dirs[i];
                if ((dir.Attributes & tempDir) == tempDir)
                {
                    storageCards.Add(dir.Name);
                }
            }
            // Return the array
            return (string[])storageCards.ToArray(typeof(string));
        }
        #endregion
    }
}
