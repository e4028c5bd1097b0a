using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using QuarterMile;
using test;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drag Racing Mobile (test/): one test a job through the program's own classes, and the
    /// rules the jobs rest on. All in one class, so they run one after another over one database in
    /// a temp folder (Form1.StartFolder, set before anything reads it).
    /// </summary>
    public class DragRacingTests
    {
        static readonly string folder = Path.Combine(Path.GetTempPath(), "dragracing-tests-" + Guid.NewGuid().ToString("N"));

        static DragRacingTests()
        {
            Directory.CreateDirectory(folder);
            Form1.StartFolder = folder;
            // Language reads the configured culture when first used; the test machine may have none.
            Config.instance.language = "de-de";
            // Named through DefaultTheme: MediaBaseMobile links test.Theme too.
            DefaultTheme.Current = new DefaultTheme();
            // Set by Program.Main, which the tests do not run.
            Program.devicelanguage = "de-DE";
            AppDomain.CurrentDomain.ProcessExit += delegate { try { Directory.Delete(folder, true); } catch (Exception) { } };
        }

        static readonly CultureInfo CI = CultureInfo.InvariantCulture;

        static string Sentence(string body)
        {
            int x = 0;
            foreach (char c in body) x ^= c;
            return "$" + body + "*" + x.ToString("X2");
        }

        /// <summary>
        /// Feeds NMEAData the sentences of a run, as its replay and serial reader do: at 1 Hz from
        /// 12:00:00, standing for 2 s, then 4 m/s² straight north (v = 14.4 km/h per second).
        /// </summary>
        static NMEAData Drive(int seconds, double hdop = 1.2)
        {
            NMEAData nmea = new NMEAData();
            nmea.calc = new Calc();
            MethodInfo handle = typeof(NMEAData).GetMethod("HandleNMEA", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i <= seconds + 2; i++)
            {
                double t = Math.Max(0, i - 2);
                double kmh = 14.4 * t, metres = 2 * t * t;
                // Distance in Calc is 111.18957696 km per degree (60 * 1.1515 * 1.609344).
                double lat = 48 + metres / 111189.57696;
                string time = (120000 + i / 60 * 100 + i % 60).ToString("000000") + ".00";
                string latText = ((int)lat * 100 + (lat - (int)lat) * 60).ToString("0000.000000", CI);
                string knots = (kmh / 1.85169186465).ToString("0.0000", CI);
                handle.Invoke(nmea, new object[] { Sentence("GPGGA," + time + "," + latText + ",N,01100.000000,E,1,08," + hdop.ToString(CI) + ",500.0,M,48.0,M,,") });
                handle.Invoke(nmea, new object[] { Sentence("GPRMC," + time + ",A," + latText + ",N,01100.000000,E," + knots + ",0.0,010126,,") });
            }
            return nmea;
        }

        static object Scalar(string sql, int id)
        {
            SqlCeCommand c = new SqlCeCommand(sql, DataLayer.con);
            c.Parameters.Add("@id", id);
            return c.ExecuteScalar();
        }

        [Fact]
        public void MeasuredRun_IsTimedAndStoredWithItsSamples()
        {
            NMEAData nmea = Drive(20);
            Calc calc = nmea.calc;

            Assert.Equal(8, nmea.Satteliten);
            // The first fix at 5 km/h or more after standing starts the run (12:00:03); the zero
            // point is put 3 s before the third moving fix (Calc.NewPos's estimate): where the
            // car stood still last (12:00:02).
            Assert.Equal(43203000, calc.start);
            Assert.InRange(calc.realstart, 43201999, 43202000);
            // 100 km/h between 86.4 and 100.8 km/h, at 6.944 s of driving.
            Assert.Equal(6.944, calc.kmh100, 2);
            Assert.Equal(0, calc.kmh300);
            // 201.168 m between 200 m (10 s) and 242 m (11 s).
            Assert.Equal(10 + 1.168 / 42, calc.achtelmeile, 2);
            Assert.Equal(14 + (402.336 - 392) / 58, calc.viertelmeile, 2);
            Assert.Equal(0, calc.einkm);
            Assert.Equal(20 * 14.4, calc.VMAX, 1);
            Assert.Equal(1.2, calc.hdopmax);

            DataLayer.CreateDateBase();
            int id = DataLayer.SaveFahrt(calc, 7);
            Assert.True(id > 0);
            Assert.Equal(7, Convert.ToInt32(Scalar("select fahrzeugid from fahrt where id = @id", id)));
            Assert.Equal(calc.kmh100, Convert.ToDouble(Scalar("select kmh100 from fahrt where id = @id", id)));
            Assert.Equal((long)calc.dtGeschwindigkeit.Rows.Count, Convert.ToInt64(Scalar("select count(*) from geschwindigkeit where fahrtid = @id", id)));
            Assert.Equal(2L, Convert.ToInt64(Scalar("select count(*) from strecke where fahrtid = @id", id)));
        }

        [Fact]
        public void BackFromResults_MeasurementPageHasNoMenu()
        {
            using (Form1 form = new Form1())
            {
                Pages pages = new Pages();
                FahrzeugBrowser.pages = pages;
                pages.Switch(Pages.auswertungPage, Fluid.Controls.Transition.SlideLeft);
                Assert.Equal(Language.GetString("Löschen"), Assert.Single(form.Menu.MenuItems.Cast<System.Windows.Forms.MenuItem>()).Text);
                pages.GoBack();
                Assert.Empty(form.Menu.MenuItems);
            }
        }

        /// <summary>A tap on a Fluid control, given to the host as the mouse gives it.</summary>
        static void Tap(System.Windows.Forms.Control host, Fluid.Controls.FluidControl c)
        {
            System.Drawing.Point o = (System.Drawing.Point)typeof(Fluid.Controls.FluidControl).GetProperty("HostOrigin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c, null);
            System.Windows.Forms.MouseEventArgs e = new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, o.X + c.Width / 2, o.Y + c.Height / 2, 0);
            foreach (string m in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(System.Windows.Forms.Control).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(host, new object[] { e });
        }

        [Fact]
        public void Stop_TappedAgainWhileTheResultsRepaint_SavesTheRunOnce()
        {
            DataLayer.CreateDateBase();
            using (Form1 form = new Form1())
            {
                typeof(Form1).GetMethod("start_Continue", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Pages pages = FahrzeugBrowser.pages;
                pages.Switch(Pages.messungPage, Fluid.Controls.Transition.SlideLeft);
                Messung messung = (Messung)Pages.messungPage.Control;
                // A run under way, as the Start tap leaves it, for vehicle 4343.
                typeof(Pages).GetField("messungStart", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pages, true);
                messung.StartTimer();
                Pages.nmea = Drive(20);
                Pages.detailListBox.DBfahrzeugid = 4343;

                System.Windows.Forms.Control host = (System.Windows.Forms.Control)typeof(Form1).GetField("fluidHost", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.NotEqual(IntPtr.Zero, host.Handle);
                // The demo notice the main menu showed first, answered.
                foreach (Fluid.Controls.MessageDialog dialog in ((List<Fluid.Controls.FluidPanel>)typeof(Fluid.Controls.FluidHost).GetField("panels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host)).OfType<Fluid.Controls.MessageDialog>().ToList())
                    dialog.Close();
                // The second tap waits in the queue: the Stop's DoEvents takes it in.
                host.BeginInvoke(new Action(() => Tap(host, messung.startStopBtn)));
                Tap(host, messung.startStopBtn);
                System.Windows.Forms.Application.DoEvents();

                // Taken in while the button was off, the second tap went nowhere (not to the
                // results page's button where Stop was).
                Assert.Equal(pages.Pages.IndexOf(Pages.auswertungPage), pages.SelectedIndex);
                Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from fahrt where fahrzeugid = @id", 4343)));
            }
        }

        [Fact]
        public void CreateDateBase_TwiceKeepsTablesAndRows()
        {
            DataLayer.CreateDateBase();
            int id = DataLayer.SaveFahrt(Drive(12).calc, 1);
            DataLayer.CreateDateBase();

            Assert.NotNull(DataLayer.con);
            Assert.Equal(1L, Convert.ToInt64(Scalar("select count(*) from fahrt where id = @id", id)));
            // The identity column counts on.
            Assert.True(DataLayer.SaveFahrt(Drive(12).calc, 1) > id);
        }

        [Fact]
        public void Start_NeedsStandstillFirst_IsWorkedBackFromARise_AndSlowRunsAreNotTimed()
        {
            Calc calc = new Calc();
            calc.NewPos(new Position { time = 1000, kmh = 20 });
            calc.NewPos(new Position { time = 2000, kmh = 30 });
            Assert.Equal(0, calc.start);

            calc.NewPos(new Position { time = 3000, kmh = 2 });
            calc.NewPos(new Position { time = 4000, kmh = 6 });
            Assert.Equal(4000, calc.start);
            // DOP only counts once the run has started.
            Assert.Equal(0, calc.hdopcount);
            calc.SetDOP(2.5);
            Assert.Equal(1, calc.hdopcount);

            // The next fix is passed over; a fix no faster than the start shows no rise to work
            // back from. 26 km/h does: 20 km/h in 4 s puts 6 km/h 1.2 s after standstill.
            calc.NewPos(new Position { time = 5000, kmh = 8 });
            calc.NewPos(new Position { time = 6000, kmh = 6 });
            calc.NewPos(new Position { time = 7000, kmh = 4 });
            Assert.Equal(0, calc.realstart);
            calc.NewPos(new Position { time = 8000, kmh = 26 });
            Assert.Equal(2800, calc.realstart);

            // A run that reached neither 100 km/h nor the eighth mile is not stored.
            Assert.Equal(0, DataLayer.SaveFahrt(calc, 1));
        }

        [Fact]
        public void Vehicles_AddTwoEditOneAndList()
        {
            DataLayer.CreateDateBase();
            DetailListBox detail = new DetailListBox();
            int[] ids = new int[2];
            string[][] cars = { new[] { "Zeta", "Z1", "150" }, new[] { "Alpha", "A4", "200" } };
            for (int i = 0; i < 2; i++)
            {
                detail.DBfahrzeugid = 0;
                detail.Load();
                Edit(detail, "Marke", cars[i][0]);
                Edit(detail, "Typ", cars[i][1]);
                Edit(detail, "PS", cars[i][2]);
                Assert.True(detail.Validate());
                detail.Save();
                ids[i] = detail.DBfahrzeugid;
                Assert.True(ids[i] > 0);
                Assert.Equal(14, detail.fd.CreateTime.Length);
            }
            Assert.NotEqual(ids[0], ids[1]);

            detail.DBfahrzeugid = ids[0];
            detail.Load();
            Assert.Equal("150", detail.fd.PS);
            Edit(detail, "Typ", "Z2");
            Edit(detail, "PS", "viel");
            Assert.False(detail.Validate());
            Edit(detail, "PS", "160");
            detail.Save();
            detail.Load();
            Assert.Equal("Z2", detail.fd.Typ);
            Assert.Equal("160", detail.fd.PS);

            FahrzeugeListBox list = new FahrzeugeListBox();
            List<string> rows = Items(list).OfType<string>().ToList();
            int alpha = rows.IndexOf("Alpha A4"), zeta = rows.IndexOf("Zeta Z2");
            Assert.True(alpha > 0 && zeta > alpha);
            Assert.Equal(ids[0], list.dbkey[zeta + 1]);
        }

        static List<object> Items(Fluid.Controls.FluidListBox list)
        {
            return Enumerable.Range(0, list.ItemCount).Select(list.GetItem).ToList();
        }

        static void Edit(DetailListBox detail, string field, string value)
        {
            foreach (PWNameValue item in detail.Details)
                if (item.Name == field)
                    item.Value = value;
        }

        [Fact]
        public void ArchivedRun_IsListedReopenedAndDeleted()
        {
            DataLayer.CreateDateBase();
            Calc calc = Drive(20).calc;
            int id = DataLayer.SaveFahrt(calc, 4242);
            FahrzeugBrowser.pages = new Pages();

            Pages.archivListBox.LoadData(4242);
            string[] row = Assert.IsType<string[]>(Assert.Single(Items(Pages.archivListBox)));
            Assert.Equal(id.ToString(), row[0]);

            Pages.auswertungListBox.LoadDataFromDB(id);
            Assert.Equal(calc.kmh100, Pages.nmea.calc.kmh100);
            Assert.Equal(calc.dtGeschwindigkeit.Rows.Count, Pages.nmea.calc.dtGeschwindigkeit.Rows.Count);
            Assert.Equal(calc.dtGeschwindigkeit.Rows[3]["TickCount"], Pages.nmea.calc.dtGeschwindigkeit.Rows[3]["TickCount"]);
            Assert.Equal(2, Pages.nmea.calc.dtStrecke.Rows.Count);

            // The chart of the reopened run.
            Assert.Equal(new System.Drawing.Size(240, 256), new Diagramm(Pages.nmea.calc, 240, 256).bitmap.Size);

            // "Löschen", answered with OK.
            typeof(AuswertungListBox).GetMethod("MsgBoxLoeschenClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Pages.auswertungListBox, new object[] { null, new Fluid.Classes.DialogEventArgs(System.Windows.Forms.DialogResult.OK) });
            Assert.Empty(Items(Pages.archivListBox));
            foreach (string table in new[] { "fahrt where id", "geschwindigkeit where fahrtid", "strecke where fahrtid" })
                Assert.Equal(0L, Convert.ToInt64(Scalar("select count(*) from " + table + " = @id", id)));
        }

        [Fact]
        public void DemoMode_HidesAllButTheEighthMile()
        {
            // No key exists: the program runs as the demo.
            Assert.False(DeviceID.DeviceID.Aktiviert());
            Assert.False(DeviceID.DeviceID.Aktiviert(12345, 67890));
            Assert.False(DeviceID.DeviceID.AktiviertCached());

            AuswertungListBox auswertung = new AuswertungListBox();
            auswertung.AchtelMeile = "12.0 s / 144.0 km/h";
            auswertung.VMAX = "288.0 km/h";
            auswertung.LoadData();
            List<string[]> rows = Items(auswertung).OfType<string[]>().ToList();
            Assert.Equal("12.0 s / 144.0 km/h", rows.Single(r => r[0] == "AchtelMeile")[2]);
            Assert.Equal(Language.GetString("Demoversion!"), rows.Single(r => r[0] == "VMax")[2]);
            Assert.Equal(Language.GetString("Demoversion!"), rows.Single(r => r[0] == "b100")[2]);
        }

        [Fact]
        public void Upload_IsStoredOnceByTheResultsServer_AndALaterRunGetsThrough()
        {
            string store = Path.Combine(folder, "uploads");
            DragRacingWeb.WebStandIn web = new DragRacingWeb.WebStandIn(store);
            int port = 18000 + new Random().Next(1000);
            web.Start(port);
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            try
            {
                Pages.nmea = Drive(20);
                Pages.detailListBox = new DetailListBox();
                Pages.detailListBox.Load();
                AuswertungListBox auswertung = new AuswertungListBox();
                MethodInfo upload = typeof(AuswertungListBox).GetMethod("UploadClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                upload.Invoke(auswertung, null);
                upload.Invoke(auswertung, null);

                string sent = File.ReadAllText(Assert.Single(Directory.GetFiles(store)));
                Assert.Contains("deviceid=" + DeviceID.DeviceID.GetDeviceIdSmall(), sent);
                Assert.Contains("g100=" + Pages.nmea.calc.kmh100.ToString(CI), sent);
                Assert.Contains("geschwindigkeit=", sent);

                // The activation server refuses, so the auto activation finds no code.
                string reply = AuswertungListBox.Post("http://www.activation-site.example/akt.php", "deviceid=" + DeviceID.DeviceID.GetDeviceIDHex() + "&serial=1");
                Assert.DoesNotContain("activationcode:[", reply);

                // Another run after those three requests: each response is given back, so it gets through.
                Pages.nmea.calc.StartDatum = Pages.nmea.calc.StartDatum.AddMinutes(1);
                upload.Invoke(auswertung, null);
                Assert.Equal(2, Directory.GetFiles(store).Length);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                web.Stop();
            }
        }
    }
}
