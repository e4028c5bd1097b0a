/*
 * Drives draveDor through its shared instances (map, image grid, cursor, language, properties,
 * optimizer, GPS provider), feeding them files from the data folder. GPS tests point the
 * GPS_DEVICE variable at a file of NMEA sentences, which device detection reads. Any test that
 * changes shared state, such as that variable, the thread culture, the app folder's properties.xml
 * or the loaded language, restores it in a finally block, so the run order does not matter. Form
 * tests call PumpUntil because their updates arrive as queued window messages, which run only
 * while messages are pumped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AlphaMobileControls;
using draveDor.Classes;
using draveDor.GPS;
using draveDor.Properties;
using draveDor.UI.Components;
using draveDor.UI.Forms;
using draveDor.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// draveDor: one test a job through the program's own classes, then the rules they rest on. One class,
    /// so the shared instances (map, language, GPS provider) are used by one test at a time.
    /// </summary>
    public class DraveDorTests
    {
        /// <summary>
        /// Two folders above the test binaries' folder. GetFullPath makes it absolute with no ".."
        /// left, which matters because the MapPath check compares strings.
        /// </summary>
        private static readonly string Data = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../data/dravedor"));

        private static draveDorLocationPoint Point(double latitude, double longitude)
        {
            return new draveDorLocationPoint(latitude, longitude);
        }

        /// <summary>
        /// Loads a test map as the maps form does: map, image grid, cursor.
        /// </summary>
        private static void LoadMap(string name)
        {
            // The grid and cursor made here are not kept; the tests read them back afterwards
            // through their Instance properties.
            draveDorMap.Instance.LoadMap(Path.Combine(Data, name));
            new draveDorMapImageGrid();
            new draveDorCursor();
        }

        [Fact]
        public void StartFindsPropertiesLanguagesAndMapsInTheAppFolder()
        {
            // BaseDirectory ends in a '/' and the property does not, hence the TrimEnd.
            Assert.Equal(Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd('/'), draveDorUtils.ApplicationDirectory);
            new draveDorProperties(Path.Combine(draveDorUtils.ApplicationDirectory, "properties.xml"));
            // The splash test later rewrites this same version text to 0.2 to make the file belong
            // to another version.
            Assert.Equal("0.1", draveDorProperties.Instance.PropertiesVersion);

            new draveDorOptimizer();
            List<string> mapNames = new List<string>();
            // The lists compared hold the names read from inside each file's XML, not the file
            // names.
            foreach (string file in draveDorOptimizer.Instance.MapsInFileSystem) mapNames.Add(draveDorMap.GetNameFromXml(file));
            Assert.Contains("Lisboa - Baixa", mapNames);
            Assert.Contains("Lisboa - Avenidas", mapNames);
            List<string> languageNames = new List<string>();
            foreach (string file in draveDorOptimizer.Instance.LanguagesInFileSystem) languageNames.Add(draveDorLanguage.GetNameFromXml(file));
            Assert.Contains("English", languageNames);
            Assert.Contains("Português", languageNames);
        }

        [Fact]
        public void LoadedMapIsCentredOnTheFixWithTheCursorOnIt()
        {
            bool changed = false;
            EventHandler handler = delegate { changed = true; };
            draveDorMap.Instance.MapChanged += handler;
            LoadMap("corners.map.xml");
            draveDorMap.Instance.MapChanged -= handler;
            // The handler is removed before the asserts, so later map loads leave this test's
            // local alone.
            Assert.True(changed);
            Assert.Equal(Data, draveDorMap.Instance.MapPath);
            Assert.Equal(".png", draveDorMap.Instance.BitmapExtension);

            // (10.25, 20.25) is the middle of the 2000 px map: pixel (1000, 1000).
            draveDorMapImageGrid.Instance.UpdateGrid(Point(10.25, 20.25));
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Assert.True(draveDorMapImageGrid.Instance.LocationIsOnMap);
            // The image's top-left is the screen centre minus the fix's pixel. On a 480 by 640
            // screen that is (240 - 1000, 320 - 1000) = (-760, -680). The cursor's top-left sits
            // 12 px up and to the left of the centre.
            Assert.Equal(new Point(screen.Width / 2 - 1000, screen.Height / 2 - 1000), draveDorMapImageGrid.Instance.NormalImageGrid.Image.Location);
            Assert.Equal(new Point(screen.Width / 2 - 12, screen.Height / 2 - 12), draveDorCursor.Instance.Location);
        }

        [Fact]
        public void MapGivenByTopRightAndBottomLeftPlacesTheFix()
        {
            LoadMap("sides.map.xml");
            draveDorMapImageGrid.Instance.UpdateGrid(Point(10.25, 20.25));
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Assert.True(draveDorMapImageGrid.Instance.LocationIsOnMap);
            // Expects the same pixel for the same fix as corners.map.xml, so both ways of giving
            // the map's bounds must place it alike.
            Assert.Equal(new Point(screen.Width / 2 - 1000, screen.Height / 2 - 1000), draveDorMapImageGrid.Instance.NormalImageGrid.Image.Location);
        }

        [Fact]
        public void FixOffTheMapLeavesMapAndCursorWhereTheyWere()
        {
            LoadMap("corners.map.xml");
            draveDorMapImageGrid.Instance.UpdateGrid(Point(10.25, 20.25));
            Point map = draveDorMapImageGrid.Instance.NormalImageGrid.Image.Location;
            Point cursor = draveDorCursor.Instance.Location;

            // Latitude 10.6 at the same longitude is expected to fall off the map. LocationIsOnMap
            // turns false, and the image and cursor keep the places the first fix gave them.
            draveDorMapImageGrid.Instance.UpdateGrid(Point(10.6, 20.25));
            Assert.False(draveDorMapImageGrid.Instance.LocationIsOnMap);
            Assert.Equal(map, draveDorMapImageGrid.Instance.NormalImageGrid.Image.Location);
            Assert.Equal(cursor, draveDorCursor.Instance.Location);
        }

        [Fact]
        public void MapNumbersAreReadWithADotOrACommaInAnyCultureAndAnEmptyOneIsNaN()
        {
            // The culture belongs to the thread the tests share, so it is put back in finally.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE takes a dot, en-US a comma, as a thousands separator.
                foreach (string name in new[] { "de-DE", "en-US" })
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
                    // Element a holds the value with a dot, c with a comma and b nothing. In both
                    // cultures each must give -9.125, or NaN for the empty one.
                    XmlTextReader reader = new XmlTextReader(new StringReader("<m><a>-9.125</a><c>-9,125</c><b></b></m>"));
                    while (reader.LocalName != "a") reader.Read();
                    Assert.Equal(-9.125, draveDorUtils.LoadDoubleValueFromXml(ref reader));
                    while (reader.LocalName != "c") reader.Read();
                    Assert.Equal(-9.125, draveDorUtils.LoadDoubleValueFromXml(ref reader));
                    while (reader.LocalName != "b") reader.Read();
                    Assert.True(double.IsNaN(draveDorUtils.LoadDoubleValueFromXml(ref reader)));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AboutShowsTheTitleWithItsVersionAndTheAboutText()
        {
            // English is loaded first, so AboutField holds the text the label must end with.
            draveDorLanguage.Instance.LoadLanguage(Path.Combine(Path.Combine(draveDorUtils.ApplicationDirectory, "Languages"), "english.language.xml"));
            using (draveDorAboutForm form = new draveDorAboutForm())
            {
                Assert.StartsWith(draveDorProperties.DRAVEDOR_TITLE, form.Controls[0].Text);
                Assert.EndsWith(draveDorLanguage.Instance.AboutField, form.Controls[0].Text);
            }
        }

        [Fact]
        public void SettingsListsTheLanguagesAndSwitchesToTheChosenOne()
        {
            string english = Path.Combine(Path.Combine(draveDorUtils.ApplicationDirectory, "Languages"), "english.language.xml");
            draveDorLanguage.Instance.LoadLanguage(english);
            new draveDorOptimizer();
            draveDorSettingsForm form = new draveDorSettingsForm();
            form.Show();
            bool changed = false;
            EventHandler handler = delegate { changed = true; };
            draveDorLanguage.Instance.LanguageChanged += handler;
            try
            {
                // The form is expected to hold the language list first and the load button second.
                ListBox languages = (ListBox)form.Controls[0];
                Button load = (Button)form.Controls[1];
                Assert.Equal("Load language", load.Text);
                // Selected by the name read from the language file, which is how the list shows
                // it.
                languages.SelectedIndex = languages.Items.IndexOf("Português");
                load.PerformClick();
                Assert.True(changed);
                Assert.Equal("Carregar mapa", draveDorLanguage.Instance.LoadMapLabel);
                Assert.Equal('O', draveDorLanguage.Instance.LocationAxisWest);
                // The open form's own button changes too, so the form is relabelled on the switch.
                Assert.Equal("Carregar língua", load.Text);
            }
            finally
            {
                // Detaches the handler, disposes the form and reloads English, so later tests see
                // English labels.
                draveDorLanguage.Instance.LanguageChanged -= handler;
                form.Dispose();
                draveDorLanguage.Instance.LoadLanguage(english);
            }
        }

        [Fact]
        public void LanguageOfAnotherVersionIsNotListed()
        {
            // The file declares a version other than the program's, and a null name is expected
            // for it.
            Assert.Null(draveDorLanguage.GetNameFromXml(Path.Combine(Data, "future.language.xml")));
        }

        [Fact]
        public void ReceiverSentencesBecomePositionAltitudeSpeedAndSatellites()
        {
            string previous = Environment.GetEnvironmentVariable("GPS_DEVICE");
            // Detection tries this path first. Being a file, it can seek, so Device.ReadLine gives
            // null at its end and the reading thread stops after the last sentence instead of
            // reopening it.
            Environment.SetEnvironmentVariable("GPS_DEVICE", Path.Combine(Data, "track.nmea"));
            try
            {
                ManualResetEvent lastFix = new ManualResetEvent(false);
                draveDorGpsProvider provider = new draveDorGpsProvider();
                EventHandler check = delegate
                {
                    // The wait ends on the first position with a negative longitude, which the
                    // asserts below expect to be the track's last fix.
                    if (provider.Position != null && provider.Position.Longitude.DegreesValue < 0) lastFix.Set();
                };
                provider.PositionChanged += check;
                // Called once by hand, because the provider may already hold that position before
                // the handler is attached, and then no further event would come.
                check(null, EventArgs.Empty);
                // The 15 s cover the 5 s detection timeout plus reading the file.
                Assert.True(lastFix.WaitOne(15000));
                // Angles arrive as ddmm.mmmm. A field such as 1015.6 N gives 10 + 15.6 / 60 =
                // 10.26.
                Assert.Equal(10.26, provider.Position.Latitude.DegreesValue, 6);
                // A field such as 2015.3 W gives -(20 + 15.3 / 60) = -20.255; the W makes it
                // negative.
                Assert.Equal(-20.255, provider.Position.Longitude.DegreesValue, 6);
                Assert.Equal(20.0, provider.Altitude, 6);
                // RMC gives speed in knots, which the interpreter turns into km/h: 10 knots ×
                // 1.852 = 18.52.
                Assert.Equal(18.52, provider.Speed, 6);
                Assert.Equal(5, provider.NumberOfSatellites);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GPS_DEVICE", previous);
            }
        }

        /// <summary>
        /// Runs the form's queued updates until the condition holds or the time is up.
        /// </summary>
        private static bool PumpUntil(Func<bool> condition, int seconds = 15)
        {
            // DoEvents runs queued messages, such as updates the GPS thread hands to the form, and
            // the 20 ms sleep keeps the loop from spinning. The condition is checked once more
            // after the deadline, so one that came true on the last pass still counts. With () =>
            // false the method simply pumps for the given number of seconds.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        [Fact]
        public void GpsLoggerShowsDetectionAndPositionsAndHoldsThemWhilePaused()
        {
            string previous = Environment.GetEnvironmentVariable("GPS_DEVICE");
            Environment.SetEnvironmentVariable("GPS_DEVICE", Path.Combine(Data, "track.nmea"));
            draveDorExtraGpsLoggerForm form = null;
            try
            {
                form = new draveDorExtraGpsLoggerForm();
                TextBox log = (TextBox)form.Controls[0];
                // The log text is the failure message, so a failed wait shows what did arrive.
                Assert.True(PumpUntil(() => log.Text.Contains("New position: 10.26 ; -20.255")), log.Text);
                Assert.Contains("Device " + Path.Combine(Data, "track.nmea") + " has been detected", log.Text);
                Assert.Contains("Fix is acquired", log.Text);

                // The second menu item pauses the log, and text set on the logger meanwhile must
                // not reach the box.
                form.Menu.MenuItems[1].PerformClick();
                draveDorGpsLogger.Instance.Text = "held\r\n";
                // Ten passes give any queued update a chance to land, so its absence means the
                // text was held rather than still in the queue.
                for (int i = 0; i < 10; i++) Application.DoEvents();
                Assert.DoesNotContain("held", log.Text);
                // Resuming shows the held text at the end of the log.
                form.Menu.MenuItems[1].PerformClick();
                Assert.EndsWith("held\r\n", log.Text);
            }
            finally
            {
                if (form != null) form.Close();
                Environment.SetEnvironmentVariable("GPS_DEVICE", previous);
            }
        }

        /// <summary>
        /// Raises the splash's GotFocus as the window system does when the splash gets the focus.
        /// </summary>
        private static void GiveFocus(Form form)
        {
            // OnGotFocus is protected, hence the reflection. It runs the form's GotFocus handlers
            // as real focus would.
            typeof(Control).GetMethod("OnGotFocus", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void SplashLoadsOnceAndOpensNoMenuWithPropertiesOfAnotherVersion()
        {
            string properties = Path.Combine(draveDorUtils.ApplicationDirectory, "properties.xml");
            // The shipped file, so a run stopped while the app folder held another version leaves no trace.
            string original = File.ReadAllText(Path.Combine(Data, "../../../draveDor/UI/data/properties.xml"));
            // The app folder starts from the shipped properties.xml, whatever an earlier run left
            // there.
            File.WriteAllText(properties, original);
            draveDorLanguage.Instance.LoadLanguage(Path.Combine(Path.Combine(draveDorUtils.ApplicationDirectory, "Languages"), "english.language.xml"));
            // Answers each message box as a user would.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += delegate
            {
                // A copy of OpenForms is walked because closing a box changes the collection.
                // Message box windows are recognised as types nested in MessageBox.
                foreach (Form open in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                    if (open.GetType().DeclaringType == typeof(MessageBox)) open.Close();
            };
            draveDorMainForm splash = new draveDorMainForm(), other = null;
            // A Windows Forms timer ticks only on a thread that holds a window when it starts.
            IntPtr handle = splash.Handle;
            answer.Start();
            // The menu instance as it is before the splash runs; a different instance later shows
            // that the splash loaded and opened a menu.
            draveDorMainMenuForm menu = draveDorMainMenuForm.Instance;
            try
            {
                GiveFocus(splash);
                Assert.True(PumpUntil(() => draveDorMainMenuForm.Instance != menu));
                menu = draveDorMainMenuForm.Instance;
                // Focus coming back to the splash later loads nothing again.
                GiveFocus(splash);
                // No new menu is expected within 3 s, so PumpUntil must time out and return false.
                Assert.False(PumpUntil(() => draveDorMainMenuForm.Instance != menu, 3));

                // Only the version text changes. The new splash must then close itself, with any
                // message box it shows answered by the timer, and open no menu.
                File.WriteAllText(properties, original.Replace(">0.1<", ">0.2<"));
                other = new draveDorMainForm();
                GiveFocus(other);
                Assert.True(PumpUntil(() => other.IsDisposed));
                Assert.False(PumpUntil(() => draveDorMainMenuForm.Instance != menu, 1));
            }
            finally
            {
                // Stops the timer first, then restores properties.xml and closes every form this
                // test opened.
                answer.Dispose();
                File.WriteAllText(properties, original);
                splash.Close();
                if (other != null) other.Close();
                if (menu != null) menu.Close();
            }
        }

        [Fact]
        public void SplashProgressBarFillFollowsItsValueAndWidth()
        {
            string images = Path.Combine(draveDorUtils.ApplicationDirectory, "Images");
            using (draveDorAlphaProgressBar bar = new draveDorAlphaProgressBar(Path.Combine(images, "progressBarBackground.png"), Path.Combine(images, "progressBarForeground.png")))
            {
                bar.Size = new Size(400, 40);
                bar.Value = 50;
                // The fill width is Value out of 100 of the bar's width: 50 × 400 / 100 = 200.
                // After the resize it is 50 × 300 / 100 = 150, so the fill follows a resize
                // without Value being set again.
                Assert.Equal(200, bar.Controls[0].Width);
                bar.Size = new Size(300, 40);
                Assert.Equal(150, bar.Controls[0].Width);
            }
        }

        [Fact]
        public void MapChangesLeaveOneRefreshThreadOnTheNavigationScreen()
        {
            string previous = Environment.GetEnvironmentVariable("GPS_DEVICE");
            // No receiver: the screen's GPS provider finds no device.
            Environment.SetEnvironmentVariable("GPS_DEVICE", Path.Combine(Data, "none.nmea"));
            LoadMap("corners.map.xml");
            draveDorNavigationForm form = new draveDorNavigationForm();
            try
            {
                form.Show();
                // Gives the form two seconds to start its refresh thread before the maps change.
                PumpUntil(() => false, 2);
                foreach (string map in new[] { "sides.map.xml", "corners.map.xml", "sides.map.xml" })
                {
                    // Each map change could start another refresh thread; three changes would
                    // leave four running if none were stopped.
                    LoadMap(map);
                    PumpUntil(() => false, 1);
                }
                // Each refresh thread sets the clock once a second: the label is blanked after each
                // update, so every update is counted. One thread gives at most four in three seconds.
                AlphaLabel hour = (AlphaLabel)typeof(draveDorNavigationForm).GetField("hourLabelForeground", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                int updates = 0;
                // Blanking raises TextChanged again with an empty text, which is skipped, so each
                // real update is counted once.
                hour.TextChanged += delegate
                {
                    if (hour.Text != "")
                    {
                        updates++;
                        hour.Text = "";
                    }
                };
                // Starts blank, so the first update counts as a change.
                hour.Text = "";
                PumpUntil(() => false, 3);
                // One thread setting the clock once a second gives 3 or 4 updates in 3 s,
                // depending on phase; four threads would give about 12.
                Assert.True(updates <= 4, updates + " updates");
            }
            finally
            {
                // Closing leaves the form on the shared map's and language's events; the next screen
                // builds its own GPS provider.
                form.Close();
                // A new delegate for the same form and method equals the attached one, so removing
                // it detaches the form's handler.
                draveDorMap.Instance.MapChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "draveDorMap_MapChanged");
                draveDorLanguage.Instance.LanguageChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, "draveDorLanguage_LanguageChanged");
                typeof(draveDorGpsProvider).GetField("isInstanciated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                Environment.SetEnvironmentVariable("GPS_DEVICE", previous);
            }
        }
    }
}
