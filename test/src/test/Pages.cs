/*
 * Builds the app's navigation panel: it creates the pages, hooks their buttons and events, and
 * runs one measurement at a time. Choosing a vehicle loads the detail page, its Start button moves
 * on after validation, and the measurement page's Continue event alternately starts and stops a
 * run. Starting creates an NMEAData and a worker thread that replays a stored log if one exists or
 * else reads the serial port, while a 250 ms timer polls its status into the speed label. Stopping
 * ends reading, fills the evaluation list from the run's Calc, saves the trip and moves forward;
 * the pages and nmea live in static fields.
 */
using System;
using System.Text;
using Fluid;
using Fluid.Controls;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace test
{
    class Pages : Fluid.Controls.NavigationPanel
    {
        /// <summary>
        /// These public static page fields are reassigned each time InitControl runs.
        /// </summary>
        public static PageControl fahrzeugePage;
        public static PageControl detailPage;
        public static PageControl auswertungPage;
        public static PageControl messungPage;
        public static PageControl hauptmenuPage;
        public static PageControl diagrammPage;
        public static PageControl archivPage;
        public static PageControl einstellungPage;
        public static PageControl aktivierungsPage;

        /// <summary>
        /// Measurement page control; its Continue event drives both start and stop.
        /// </summary>
        Messung messung = new Messung();
        /// <summary>
        /// Null until the first run starts and replaced on each start; the evaluation button and
        /// the label timer read it, so both rely on a run having been started.
        /// </summary>
        public static QuarterMile.NMEAData nmea = null;

        public static FahrzeugeListBox fahrzeugeListBox;
        public static DetailListBox detailListBox;
        public static AuswertungListBox auswertungListBox;
        public static DiagrammPage diagrammPageClass;
         public static ArchivListBox archivListBox;
        /// <summary>
        /// Chooses the branch in messung_Continue: false starts a run, true stops it.
        /// </summary>
        private bool messungStart = false;
        private System.Windows.Forms.Timer timerLabelUpdate;
        /// <summary>
        /// Runs either nmea.LoadData or nmea.Start; it is not joined when the run stops.
        /// </summary>
        System.Threading.Thread readThread;

        /// <summary>
        /// Creates each page with its localized title and control, adds the buttons, and registers
        /// the pages in the order listed, with the main menu at index 0 shown first.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();

            this.BackColor = Color.Empty;

           
            #region PageControl Initialization

            fahrzeugePage = new PageControl(Language.GetString("Fahrzeuge"));
            detailPage = new PageControl(Language.GetString("Details"));
            auswertungPage = new PageControl(Language.GetString("Auswertung"));
            messungPage = new PageControl(Language.GetString("Messung"));
            hauptmenuPage = new PageControl(Language.GetString("Hauptmenü"));
            diagrammPage = new PageControl(Language.GetString("Diagramm"));
            archivPage = new PageControl(Language.GetString("Archiv"));
            einstellungPage = new PageControl(Language.GetString("Einstellung"));
            
            einstellungPage.Control = new Einstellungen();

            archivListBox = new ArchivListBox();
            archivPage.Control = archivListBox ;

            
            
            hauptmenuPage.Control = new Hauptmenu();

            fahrzeugeListBox = new FahrzeugeListBox();
            fahrzeugePage.Control = fahrzeugeListBox;

            detailListBox = new DetailListBox();
            detailPage.Control = detailListBox;

            auswertungListBox = new AuswertungListBox();
            auswertungPage.Control = auswertungListBox;

            diagrammPageClass = new DiagrammPage();
            diagrammPage.Control = diagrammPageClass;

            aktivierungsPage = new PageControl(Language.GetString("Aktivierung"));
            aktivierungsPage.Control =new Aktivierung();



            messungPage.Control = messung ;
            // The one Continue event serves both start and stop, told apart by messungStart.
            messung.Continue += new EventHandler(messung_Continue);


            FluidButton startBtn = new FluidButton(Language.GetString("Start"));
            startBtn.Click += new EventHandler(StartQuarterMile_Click);
            detailPage.Buttons.Add(startBtn);

            FluidButton auswBtn = new FluidButton(Language.GetString("WeiterKl"));
            auswBtn.Click +=new EventHandler(AuswertungBtn_Click);
            auswertungPage.Buttons.Add(auswBtn);
            

            this.Pages.Add(hauptmenuPage);
            this.Pages.Add(fahrzeugePage);
            this.Pages.Add(detailPage);
            this.Pages.Add(messungPage);
            this.Pages.Add(auswertungPage);
            this.Pages.Add(diagrammPage);
            this.Pages.Add(archivPage);
            this.Pages.Add(einstellungPage);
            this.Pages.Add(aktivierungsPage);
            this.SelectedIndex = 0;

            #endregion

            #region ListBox Initialization
            fahrzeugeListBox.FahrzeugSelected += new EventHandler(fahrzeugeListBox_FahrzeugSelected);

            #endregion
        }


        /// <summary>
        /// Passes the finished run's Calc to the diagram page before redrawing it and moving on.
        /// </summary>
        private void AuswertungBtn_Click(object sender, EventArgs e)
        {
            diagrammPageClass.calc = nmea.calc;
            diagrammPageClass.RefreshDiagramm();
            Forward();
        }
        #region messung Control
        /// <summary>
        /// Disposes any earlier timer so only one tick handler runs, then polls every 250 ms on the
        /// UI thread.
        /// </summary>
        private void StartLabelTimer()
        {
            if (timerLabelUpdate != null)
            {
                timerLabelUpdate.Enabled = false;
                timerLabelUpdate.Dispose();
                timerLabelUpdate = null;
            }
            timerLabelUpdate = new System.Windows.Forms.Timer();
            timerLabelUpdate.Tick += new EventHandler(timerLabelUpdate_Tick);
            timerLabelUpdate.Interval = 250;
            timerLabelUpdate.Enabled = true;
        }
        private void messung_Continue(object sender, EventArgs e)
        {
            if (messungStart == false)
            {
                messungStart = true;
                messung.StartTimer();
                messung.startStopBtn.Text = Language.GetString("Stop");
                nmea = new QuarterMile.NMEAData();

                // A log.txt at the path GetLogfileFileName gives switches the run into replay;
                // otherwise the live serial reader is used. Either way the work runs on readThread
                // so the UI stays responsive.
                if (System.IO.File.Exists(nmea.GetLogfileFileName()))
                    readThread = new System.Threading.Thread(nmea.LoadData);
                else
                    readThread = new System.Threading.Thread(nmea.Start);
                readThread.Start();

                StartLabelTimer();
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                // A second tap while DoEvents below repaints the results must not stop (and save)
                // the run again.
                messung.startStopBtn.Enabled = false;
                try
                {
                    // Stop clears run and closes the port and log writer before the results are
                    // read from calc below.
                    nmea.Stop();
                    if (timerLabelUpdate != null)
                    {
                        timerLabelUpdate.Dispose();
                        timerLabelUpdate = null;
                    }

                    // The eighth-mile result is shown whether or not the app is activated; the
                    // other results depend on the check below.
                    auswertungListBox.AchtelMeile = FormatSec(nmea.calc.achtelmeile) + " / " + FormatKmh(nmea.calc.achtelmeile_kmh);

                    // Without activation every other result field shows the localized demo text
                    // instead of a value.
                    if (DeviceID.DeviceID.AktiviertCached ())
                    {
                        auswertungListBox.b100 = FormatSec(nmea.calc.kmh100);
                        auswertungListBox.b160 = FormatSec(nmea.calc.kmh160);
                        auswertungListBox.b200 = FormatSec(nmea.calc.kmh200);
                        auswertungListBox.b250 = FormatSec(nmea.calc.kmh250);
                        auswertungListBox.b300 = FormatSec(nmea.calc.kmh300);
                        auswertungListBox.ViertelMeile = FormatSec(nmea.calc.viertelmeile) + " / " + FormatKmh(nmea.calc.viertelmeile_kmh);
                        auswertungListBox.TausendMeter = FormatSec(nmea.calc.einkm) + " / " + FormatKmh(nmea.calc.einkm_kmh);
                        auswertungListBox.VMAX = FormatKmh(nmea.calc.VMAX) ;
                        
                    }
                    else
                    {
                        string demo = Language.GetString("Demoversion!");
                        auswertungListBox.b100 = demo ;
                        auswertungListBox.b160 = demo ;
                        auswertungListBox.b200 = demo ;
                        auswertungListBox.b250 = demo ;
                        auswertungListBox.b300 = demo ;
                        auswertungListBox.ViertelMeile = demo ;
                        auswertungListBox.TausendMeter = demo ;
                        auswertungListBox.VMAX = demo;

                    }

                    auswertungListBox.LoadData();
                    // Lets the evaluation list paint before the save below, which runs on the UI
                    // thread.
                    Application.DoEvents();

                    // The trip is stored with the vehicle id currently on the detail page, and the
                    // returned id is kept on the evaluation list.
                    auswertungListBox.dbid = DataLayer.SaveFahrt(nmea.calc, detailListBox.DBfahrzeugid);

                    messungStart = false;
                    messung.startStopBtn.Text = Language.GetString("Start");
                    // The measurement page's timer, started by StartTimer in the start branch, is
                    // stopped and dropped here.
                    messung.timer.Enabled = false;
                    messung.timer.Dispose();
                    messung.timer = null;

                    Forward();
                }
                finally
                {
                    // Runs even if stopping or saving throws, so the button and cursor are always
                    // restored.
                    messung.startStopBtn.Enabled = true;
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        /// <summary>
        /// Shows the first state that applies: port failure, no GGA yet, fewer than four
        /// satellites, or live data. The red port-failure case also shows a dialog and disposes
        /// this timer so the dialog appears only once.
        /// </summary>
        void timerLabelUpdate_Tick(object sender, EventArgs e)
        {
            string text = "";
            if (nmea.OpenComportFailed)
            {
                messung.labelGeschwindigkeit.BackColor = System.Drawing.Color.Red;
                text = Language.GetString("ÖffneVerbindung");

                MessageDialog.Show(Language.GetString("NoConnection") + "\r\n", "OK", "");

                if (timerLabelUpdate != null)
                {
                    timerLabelUpdate.Dispose();
                    timerLabelUpdate = null;
                }
            }
            else if (nmea.Satteliten == -1)
            {
                text = Language.GetString("ÖffneVerbindung");
                messung.labelGeschwindigkeit.BackColor = System.Drawing.Color.Red;
            }
            else if (nmea.Satteliten < 4)
            {
                text = Language.GetString("WarteGps") + nmea.Satteliten.ToString() ;
                messung.labelGeschwindigkeit.BackColor = System.Drawing.Color.Yellow;
            }
            else
            {
                // With four or more satellites, and once calc has a position, the label adds
                // speed, distance in metres (calc.distance times 1000, e.g. 0.25 gives "250m") and
                // current HDOP; it turns white once distance is above zero and green while it is
                // still zero.
                text = "Sat: " + nmea.Satteliten.ToString();
                if (nmea.calc != null && nmea.calc.lastpos != null)
                {
                    double dist = nmea.calc.distance * 1000;
                    text += " / " + FormatKmh(nmea.calc.lastpos.kmh) + " / D: " + dist.ToString("0") + "m / DOP:" + nmea.hdop.ToString("0.0") ;

                    // The average DOP appears only after calc.start is set and at least one HDOP
                    // has been summed, which also keeps the division from using a zero count.
                    if (nmea.calc.start > 0 && nmea.calc.hdopcount > 0.0)
                    {
                        double avgDop = nmea.calc.hdopsum / nmea.calc.hdopcount ;
                        text += " Ø:" + avgDop.ToString("0.0");
                    }

                    if (dist > 0)
                        messung.labelGeschwindigkeit.BackColor = System.Drawing.Color.White;
                    else
                        messung.labelGeschwindigkeit.BackColor = System.Drawing.Color.Green;

                }
            }
            messung.labelGeschwindigkeit.Text = text;
        }
        #endregion

        #region Format KMH Sec
        /// <summary>
        /// One decimal with the current culture's separator, e.g. 99.96 gives "100.0 km/h".
        /// </summary>
        public static string FormatKmh(double kmh)
        {
            return string.Format("{0:0.0} km/h", kmh);
        }

        /// <summary>
        /// Same format in seconds, e.g. 12.34 gives "12.3 s".
        /// </summary>
        public static string FormatSec(double sec)
        {
            return string.Format("{0:0.0} s", sec);
        }
        #endregion
        #region Start QuarterMile

        /// <summary>
        /// Moves on only when the detail list's Validate returns true.
        /// </summary>
        private void StartQuarterMile_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Debug.WriteLine("Start");
            if (detailListBox.Validate())
                Forward();
        }
        #endregion
        #region FahrzeugListBox
        private void fahrzeugeListBox_FahrzeugSelected(object sender, EventArgs e)
        {
            // Item 0 is the new-entry row, so it loads the detail page with vehicle id 0; any
            // other item loads the selected vehicle's id.
            if (fahrzeugeListBox.SelectedItemIndex == 0)
            {
                System.Diagnostics.Debug.WriteLine("Neuer Eintrag");
                detailListBox.DBfahrzeugid = 0;
                detailListBox.Load();
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("Eintrag Laden " + fahrzeugeListBox.GetSelectedDBFahrzeugId().ToString());
                detailListBox.DBfahrzeugid = fahrzeugeListBox.GetSelectedDBFahrzeugId();
                detailListBox.Load();
            }
            Forward();
        }
        #endregion

    }
}
