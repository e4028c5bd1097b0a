/*
 * Shows a maximized map with a toolbar overlay of hour, altitude, speed, position, battery and
 * GPS-signal indicators. Each text item is drawn by two labels in different colours, which Resize
 * places one pixel apart. The constructor builds the controls, subscribes to GPS, map and language
 * events and starts a background loop. Every INFO_UPDATE_THREAD_SLEEP milliseconds that loop
 * queues a delegate on the UI thread to refresh the hour and the battery icon. GPS, map and
 * language handlers also change controls only inside BeginInvoke delegates. A map tap aborts the
 * loop and hides the form, GotFocus starts a new loop, and a map change aborts the loop, rebuilds
 * every control and restarts it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using AlphaMobileControls;
using draveDor.Classes;
using draveDor.GPS;
using draveDor.Properties;
using draveDor.Utils;

namespace draveDor.UI.Forms
{
    public partial class draveDorNavigationForm : AlphaForm
    {
        #region Properties
        /// <summary>
        /// Assigned first in the constructor, so it refers to the most recently constructed form.
        /// </summary>
        public static draveDorNavigationForm Instance { get; private set; }
        #endregion

        #region Attributes
        /// <summary>
        /// The toolbar strip and the two status icons; Resize sets their positions, and for the
        /// toolbar its size.
        /// </summary>
        private AlphaPictureBox toolbarImage;
        private AlphaPictureBox batteryImage;
        private AlphaPictureBox gpsSignalImage;

        /// <summary>
        /// The foreground and background label of each pair always get the same text. The
        /// background one is offset by one pixel in Resize, so it shows behind the foreground text
        /// in its own colour.
        /// </summary>
        private AlphaLabel hourLabelForeground;
        private AlphaLabel hourLabelBackground;
        private AlphaLabel speedLabelForeground;
        private AlphaLabel speedLabelBackground;
        private AlphaLabel positionLabelForeground;
        private AlphaLabel positionLabelBackground;
        private AlphaLabel altitudeLabelForeground;
        private AlphaLabel altitudeLabelBackground;

        /// <summary>
        /// Both tables are keyed by the ints 0 to 4. The key is chosen from the battery percentage,
        /// with powerImages used while ACLineStatus is 1.
        /// </summary>
        private Hashtable batteryImages;
        private Hashtable powerImages;
        /// <summary>
        /// Shown at startup and whenever the reported percentage is above 100.
        /// </summary>
        private AlphaImage noBatteryImage;
        /// <summary>
        /// Keyed 0 to 4; the key comes from the satellite count in
        /// GpsProvider_NumberOfSatellitesChanged.
        /// </summary>
        private Hashtable gpsSignalImages;
        #endregion

        #region Thread attributes
        /// <summary>
        /// Static, so there is one slot for all instances. Each restart overwrites it, and every
        /// Abort call targets whichever thread it holds at that moment.
        /// </summary>
        private static Thread infoUpdateThread;
        /// <summary>
        /// Set to true when a loop starts and on every delegate run, and set to false by Map_Click
        /// and Closing. GotFocus and MapChanged read it to decide whether a loop must be started or
        /// aborted.
        /// </summary>
        private bool infoUpdateThreadIsActive = false;
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region Constructor
        public draveDorNavigationForm()
        {
            Instance = this;

            Menu.Dispose();
            InitializeComponent();
            // The controls must exist before the events and the thread are set up. Resize and the
            // loop's delegate use the labels and images directly and would hit null fields
            // otherwise.
            InitializeAlphaControls();
            InitializeEvents();
            InitializeThreads();
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region InitializeAlphaControls
        private void InitializeAlphaControls()
        {
            // Starting with the current hour means the loop only rewrites the label once the value
            // returned by CurrentHour changes.
            hourLabelForeground = new AlphaLabel();
            hourLabelForeground.Text = draveDorUtils.CurrentHour;
            hourLabelForeground.ForeColor = draveDorNavigationFormProperties.TOOLBAR_LABEL_FORE_COLOR;

            Controls.Add(hourLabelForeground);

            hourLabelBackground = new AlphaLabel();
            hourLabelBackground.Text = draveDorUtils.CurrentHour;
            hourLabelBackground.ForeColor = draveDorNavigationFormProperties.TOOLBAR_LABEL_BACK_COLOR;

            Controls.Add(hourLabelBackground);

            altitudeLabelForeground = new AlphaLabel();
            // The GPS fields show the localized "unavailable" text until their first change event
            // arrives.
            altitudeLabelForeground.Text = draveDorLanguage.Instance.AltitudeShortLabel + ": " + draveDorLanguage.Instance.UnavailableLabel;
            altitudeLabelForeground.ForeColor = draveDorNavigationFormProperties.TOOLBAR_LABEL_FORE_COLOR;

            Controls.Add(altitudeLabelForeground);

            altitudeLabelBackground = new AlphaLabel();
            altitudeLabelBackground.Text = altitudeLabelForeground.Text;
            altitudeLabelBackground.ForeColor = draveDorNavigationFormProperties.TOOLBAR_LABEL_BACK_COLOR;

            Controls.Add(altitudeLabelBackground);

            speedLabelForeground = new AlphaLabel();
            speedLabelForeground.Text = draveDorLanguage.Instance.SpeedShortLabel + ": " + draveDorLanguage.Instance.UnavailableLabel;
            speedLabelForeground.ForeColor = draveDorNavigationFormProperties.TOOLBAR_LABEL_FORE_COLOR;

            speedLabelBackground = new AlphaLabel();
            speedLabelBackground.Text = speedLabelForeground.Text;
            speedLabelBackground.ForeColor = draveDorNavigationFormProperties.TOOLBAR_LABEL_BACK_COLOR;

            Controls.Add(speedLabelForeground);
            Controls.Add(speedLabelBackground);

            positionLabelForeground = new AlphaLabel();
            positionLabelForeground.Text = "Pos.: " + draveDorLanguage.Instance.UnavailableLabel;
            positionLabelForeground.ForeColor = draveDorNavigationFormProperties.TOOLBAR_LABEL_FORE_COLOR;

            Controls.Add(positionLabelForeground);

            positionLabelBackground = new AlphaLabel();
            positionLabelBackground.Text = positionLabelForeground.Text;
            positionLabelBackground.ForeColor = draveDorNavigationFormProperties.TOOLBAR_LABEL_BACK_COLOR;

            Controls.Add(positionLabelBackground);

            // Five images per table are loaded, from files whose names end in 0 to 4 in the Images
            // folder under ApplicationDirectory. MapChanged calls this method again, which builds
            // new tables and reloads every image.
            batteryImages = new Hashtable();
            powerImages = new Hashtable();
            for (int i = 0; i < 5; i++)
            {
                batteryImages.Add(i, AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\battery" + i + ".png"));
                powerImages.Add(i, AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\power" + i + ".png"));
            }
            noBatteryImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\noBatteryInformation.png");
            batteryImage = new AlphaPictureBox();
            // Until the first successful power-status read, the battery icon shows the
            // no-information image.
            batteryImage.Image = noBatteryImage;
            batteryImage.Size = new Size(draveDorNavigationFormProperties.BATTERY_LEVEL_WIDTH, draveDorNavigationFormProperties.BATTERY_LEVEL_HEIGHT);

            Controls.Add(batteryImage);

            gpsSignalImages = new Hashtable();
            for (int i = 0; i < 5; i++)
            {
                gpsSignalImages.Add(i, AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\network" + i + ".png"));
            }
            gpsSignalImage = new AlphaPictureBox();
            // The signal icon starts at index 0.
            gpsSignalImage.Image = (AlphaImage)gpsSignalImages[0];
            gpsSignalImage.Size = new Size(draveDorNavigationFormProperties.GPS_SIGNAL_WIDTH, draveDorNavigationFormProperties.GPS_SIGNAL_HEIGHT);

            Controls.Add(gpsSignalImage);

            toolbarImage = new AlphaPictureBox();
            toolbarImage.Image = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\navigationToolbar.png");

            Controls.Add(toolbarImage);

            // The cursor image is added with the other controls, so Controls.Clear in MapChanged
            // removes it and this line adds it back.
            Controls.Add(draveDorCursor.Instance.Image);

            // The map is added last, after every toolbar control.
            LoadMap();
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region InitializeThreads
        private void InitializeThreads()
        {
            infoUpdateThread = new Thread(InfoUpdateThreadLoop);
            infoUpdateThread.Start();
            infoUpdateThreadIsActive = true;
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region InitializeEvents
        private void InitializeEvents()
        {
            Click += new EventHandler(Map_Click);

            Closing += new CancelEventHandler(draveDorNavigationForm_Closing);
            GotFocus += new EventHandler(draveDorNavigationForm_GotFocus);
            Resize += new EventHandler(draveDorNavigationForm_Resize);

            draveDorGpsProvider.Instance.AltitudeChanged += new EventHandler(GpsProvider_AltitudeChanged);
            draveDorGpsProvider.Instance.PositionChanged += new EventHandler(GpsProvider_PositionChanged);
            draveDorGpsProvider.Instance.SpeedChanged += new EventHandler(GpsProvider_SpeedChanged);
            draveDorGpsProvider.Instance.NumberOfSatellitesChanged += new EventHandler(GpsProvider_NumberOfSatellitesChanged);

            draveDorMap.Instance.MapChanged += new EventHandler(draveDorMap_MapChanged);
            draveDorLanguage.Instance.LanguageChanged += new EventHandler(draveDorLanguage_LanguageChanged);
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region LoadMap
        private void LoadMap()
        {
            // A split map adds the 25 tiles at indices 0 to 24 of SplittedImageGrid; otherwise the
            // single NormalImageGrid image is added. Each tile gets Map_Click, so tapping the map
            // itself, not just the bare form, hides the form.
            if (draveDorMap.Instance.BitmapSplit)
            {
                for (int i = 0; i < 25; i++)
                {
                    ((draveDorMapImage)(draveDorMapImageGrid.Instance.SplittedImageGrid[i])).Image.Click += new EventHandler(Map_Click);

                    Controls.Add(((draveDorMapImage)(draveDorMapImageGrid.Instance.SplittedImageGrid[i])).Image);
                }
            }
            else
            {
                draveDorMapImageGrid.Instance.NormalImageGrid.Image.Click += new EventHandler(Map_Click);

                Controls.Add(draveDorMapImageGrid.Instance.NormalImageGrid.Image);
            }
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region InfoUpdateThreadLoop
        private void InfoUpdateThreadLoop()
        {
            // The delegate is built on the first pass only, and the same instance is queued on
            // every later pass.
            draveDorUtils.MethodInvoker infoUpdateInvoker = null;

            try
            {
                // Loops until the thread is aborted or any call throws; the catch block ends the
                // thread in both cases.
                while (true)
                {
                    if (infoUpdateInvoker == null)
                    {
                        infoUpdateInvoker = new draveDorUtils.MethodInvoker(() =>
                        {
                            // After a tap hides the form or it is disposed, a queued delegate can
                            // still run, so it must not touch the flag, the labels or the images.
                            if (!IsDisposed && Visible)
                            {
                                // Each run marks the loop as active again, even if a handler had
                                // cleared the flag while this delegate sat in the queue.
                                infoUpdateThreadIsActive = true;

                                #region Hours
                                // Compares first, so the two labels are rewritten only once per
                                // change of the hour string.
                                if (hourLabelForeground.Text != draveDorUtils.CurrentHour)
                                {
                                    hourLabelForeground.Text = draveDorUtils.CurrentHour;
                                    hourLabelBackground.Text = draveDorUtils.CurrentHour;
                                }
                                #endregion

                                #region Battery
                                SYSTEM_POWER_STATUS_EX2 pwr = new SYSTEM_POWER_STATUS_EX2();
                                // The call returns the number of bytes it filled in. Only a result
                                // equal to the marshalled size of the structure is used; any other
                                // result leaves the icon as it was.
                                if ((int)GetSystemPowerStatusEx2(pwr, (uint)Marshal.SizeOf(pwr), false) == Marshal.SizeOf(pwr))
                                {
                                    // A BatteryLifePercent above 100 (255 when it is unknown)
                                    // shows the no-information image. Otherwise an ACLineStatus
                                    // of 1 picks the power (charging) images; every other value,
                                    // including an unknown status, picks the plain battery images.
                                    if (pwr.BatteryLifePercent > 100)
                                    {
                                        batteryImage.Image = noBatteryImage;
                                    }
                                    else if (pwr.ACLineStatus == 1)
                                    {
                                        // BatteryLifePercent maps to one of five images through
                                        // percent / 100 * 4, truncated: 0-24 gives 0, 25-49 gives
                                        // 1, 50-74 gives 2, 75-99 gives 3 and 100 gives 4.
                                        if (!batteryImage.Image.Equals(powerImages[(int)((float)pwr.BatteryLifePercent / 100 * 4)]))
                                        {
                                            // The image is replaced only when Equals reports a
                                            // different one, so an unchanged level does not
                                            // reassign the picture box on every tick.
                                            batteryImage.Image = (AlphaImage)powerImages[(int)((float)pwr.BatteryLifePercent / 100 * 4)];
                                        }
                                    }
                                    else
                                    {
                                        if (!batteryImage.Image.Equals(batteryImages[(int)((float)pwr.BatteryLifePercent / 100 * 4)]))
                                        {
                                            // Same index as the charging branch. For example, 60
                                            // percent gives 60 / 100 * 4 = 2.4, which truncates to
                                            // 2 and shows battery2.
                                            batteryImage.Image = (AlphaImage)batteryImages[(int)((float)pwr.BatteryLifePercent / 100 * 4)];
                                        }
                                    }
                                }
                                #endregion
                            }
                        });
                    }

                    // BeginInvoke only queues the delegate on the UI thread. The loop does not
                    // wait for it to finish before sleeping.
                    BeginInvoke(infoUpdateInvoker);

                    Thread.Sleep(draveDorNavigationFormProperties.INFO_UPDATE_THREAD_SLEEP);
                }
            }
            catch
            {
                // Any exception, including the ThreadAbortException raised when the thread is
                // aborted from the UI thread, lands here and ends this loop's own thread, not the
                // one infoUpdateThread may hold by now.
                Thread.CurrentThread.Abort();
            }
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region draveDorMap_MapChanged
        private void draveDorMap_MapChanged(object p_oSender, EventArgs p_oEventArgs)
        {
            // The rebuild runs on the UI thread because it clears and re-adds the form's controls.
            BeginInvoke(new draveDorUtils.MethodInvoker(() =>
            {
                if (infoUpdateThreadIsActive)
                {
                    // The loop is aborted before the controls are replaced, so its queued
                    // delegates find a new loop starting afterwards.
                    infoUpdateThread.Abort();
                }

                // Clearing the controls and rebuilding them reloads every image and tile for the
                // new map; the old ones that are not added again are disposed. The GPS events are
                // not subscribed again here.
                System.Windows.Forms.Control[] oldControls = new System.Windows.Forms.Control[Controls.Count];
                // The old controls are copied first, because Clear empties the collection that the
                // disposal loop below needs to walk.
                Controls.CopyTo(oldControls, 0);
                Controls.Clear();
                InitializeAlphaControls();
                foreach (System.Windows.Forms.Control oldControl in oldControls)
                {
                    // Controls that InitializeAlphaControls added again are in use and must
                    // survive; only the ones left out are disposed.
                    if (!Controls.Contains(oldControl))
                    {
                        oldControl.Dispose();
                    }
                }

                // The grid is centred on the GPS position when one is known. Otherwise the point
                // depends on LocationMode: LocationTopLeft for GeographicCenter, else a point made
                // of LocationTopRight's latitude and LocationBottomLeft's longitude.
                if (draveDorGpsProvider.Instance.Position != null)
                {
                    draveDorMapImageGrid.Instance.UpdateGrid(draveDorGpsProvider.Instance.Position);
                }
                else
                {
                    if (draveDorMap.Instance.LocationMode == EnumLocationMode.GeographicCenter)
                    {
                        draveDorMapImageGrid.Instance.UpdateGrid(draveDorMap.Instance.LocationTopLeft);
                    }
                    else
                    {
                        draveDorMapImageGrid.Instance.UpdateGrid(new draveDorLocationPoint(draveDorMap.Instance.LocationTopRight.Latitude, draveDorMap.Instance.LocationBottomLeft.Longitude));
                    }
                }

                // A fresh thread is started, because the aborted one cannot be restarted.
                infoUpdateThread = new Thread(InfoUpdateThreadLoop);
                infoUpdateThread.Start();
                infoUpdateThreadIsActive = true;

                // The new controls have default positions, so raising Resize lays them out and
                // updates the grid again.
                OnResize(new EventArgs());
            }));
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region GpsProvider_SpeedChanged
        private void GpsProvider_SpeedChanged(object p_oSender, EventArgs p_oEventArgs)
        {
            BeginInvoke(new draveDorUtils.MethodInvoker(() =>
            {
                // Speed is shown as its plain ToString value followed by " Km/h", with no
                // rounding.
                speedLabelForeground.Text = draveDorLanguage.Instance.SpeedShortLabel + ": " + draveDorGpsProvider.Instance.Speed.ToString() + " Km/h";
                speedLabelBackground.Text = speedLabelForeground.Text;
            }));
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region GpsProvider_PositionChanged
        private void GpsProvider_PositionChanged(object p_oSender, EventArgs p_oEventArgs)
        {
            BeginInvoke(new draveDorUtils.MethodInvoker(() =>
            {
                // The grid is recentred on every position change before the label is updated.
                draveDorMapImageGrid.Instance.UpdateGrid(draveDorGpsProvider.Instance.Position);

                // Latitude and longitude are rounded to three decimals; for example, 38.71264 is
                // shown as 38.713°.
                positionLabelForeground.Text = "Pos.: " + Math.Round(draveDorGpsProvider.Instance.Position.Latitude.DegreesValue, 3) + "°  " + Math.Round(draveDorGpsProvider.Instance.Position.Longitude.DegreesValue, 3) + "°";
                positionLabelBackground.Text = positionLabelForeground.Text;
            }));
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region GpsProvider_NumberOfSatellitesChanged
        private void GpsProvider_NumberOfSatellitesChanged(object p_oSender, EventArgs p_oEventArgs)
        {
            BeginInvoke(new draveDorUtils.MethodInvoker(() =>
            {
                // 0 to 12 satellites map to the five images 0 to 4 (3 satellites per step).
                int iSignalImageIndex = draveDorGpsProvider.Instance.NumberOfSatellites * 4 / 12;

                // The image is swapped only when the chosen one differs from the one already
                // shown.
                if (!gpsSignalImage.Image.Equals(gpsSignalImages[iSignalImageIndex] as AlphaImage))
                {
                    gpsSignalImage.Image = gpsSignalImages[iSignalImageIndex] as AlphaImage;
                }
            }));
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region GpsProvider_AltitudeChanged
        private void GpsProvider_AltitudeChanged(object p_oSender, EventArgs p_oEventArgs)
        {
            BeginInvoke(new draveDorUtils.MethodInvoker(() =>
            {
                // Round keeps two decimals. ToString uses the current culture, so the decimal
                // separator may be a comma or a point, which is why both are checked below.
                string strAltitude = Math.Round(draveDorGpsProvider.Instance.Altitude, 2).ToString();

                if (strAltitude.Contains(','))
                {
                    if (strAltitude.Substring(strAltitude.IndexOf(',') + 1).Length > 2)
                    {
                        // More than two digits after the comma are cut to one. For example,
                        // "123,456" becomes "123,4" (the comma's index + 2 keeps one decimal).
                        strAltitude = strAltitude.Substring(0, strAltitude.IndexOf(',') + 2);
                    }
                }
                else
                {
                    if (strAltitude.Contains('.') && strAltitude.Substring(strAltitude.IndexOf('.') + 1).Length > 2)
                    {
                        // The same cut for a point separator; "123.456" becomes "123.4". A string
                        // with no separator passes unchanged.
                        strAltitude = strAltitude.Substring(0, strAltitude.IndexOf('.') + 2);
                    }
                }

                // When the altitude is NaN, the label keeps its previous text rather than showing
                // "NaN".
                if (strAltitude != "NaN")
                {
                    altitudeLabelForeground.Text = draveDorLanguage.Instance.AltitudeShortLabel + ": " + strAltitude + " m";
                    altitudeLabelBackground.Text = altitudeLabelForeground.Text;
                }
            }));
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region Map_Click
        private void Map_Click(object p_oSender, EventArgs p_oEventArgs)
        {
            // The loop is stopped while the form is hidden. Clearing the flag lets GotFocus start
            // a new loop when the form comes back.
            infoUpdateThread.Abort();
            infoUpdateThreadIsActive = false;

            Hide();
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region draveDorNavigationForm_Resize
        private void draveDorNavigationForm_Resize(object p_oSender, EventArgs p_oEventArgs)
        {
            //
            // NOTE:
            //      Tambem se actualiza a grelha para recalcular o numero de imagens a apresentar no ecran.
            //

            SuspendLayout();

            // With no GPS position yet, the grid is left as it was and only the toolbar is laid
            // out.
            if (draveDorGpsProvider.Instance.Position != null)
            {
                draveDorMapImageGrid.Instance.UpdateGrid(draveDorGpsProvider.Instance.Position);
            }

            // The toolbar spans the full form width at the top, TOOLBAR_HEIGHT tall. Its height
            // also sets the row positions below.
            toolbarImage.Location = new Point(0, 0);
            toolbarImage.Size = new Size(Width, draveDorNavigationFormProperties.TOOLBAR_HEIGHT);

            // The hour label is placed from the right edge. Its background twin is one pixel
            // further right, at a fixed top of 15 instead of HOUR_LABEL_TOP.
            hourLabelForeground.Location = new Point(Width - draveDorNavigationFormProperties.HOUR_LABEL_LEFT - draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER, draveDorNavigationFormProperties.HOUR_LABEL_TOP);
            hourLabelBackground.Location = new Point(Width - draveDorNavigationFormProperties.HOUR_LABEL_LEFT - draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER + 1, 15);
            // The battery and signal icons sit to the left of the hour label, 10 px apart and 48
            // px wide.
            batteryImage.Location = new Point(hourLabelForeground.Left - draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER - draveDorNavigationFormProperties.BATTERY_LEVEL_WIDTH, draveDorNavigationFormProperties.BATTERY_LEVEL_TOP);
            // The signal icon is placed left of the battery icon, one border away, so its position
            // depends on the battery icon being placed first.
            gpsSignalImage.Location = new Point(batteryImage.Left - draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER - draveDorNavigationFormProperties.GPS_SIGNAL_WIDTH, draveDorNavigationFormProperties.GPS_SIGNAL_TOP);

            altitudeLabelForeground.Location = new Point(draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER, 0);
            // The altitude label runs from the left border up to the signal icon, less two borders
            // and one pixel. For example, an icon Left of 100 with a border of 5 gives a width of
            // 100 - 10 - 1 = 89.
            altitudeLabelForeground.Size = new Size(gpsSignalImage.Left - 2 * draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER - 1, altitudeLabelForeground.Height);

            altitudeLabelBackground.Location = new Point(altitudeLabelForeground.Left + 1, altitudeLabelForeground.Top + 1);
            altitudeLabelBackground.Size = altitudeLabelForeground.Size;

            // The three text rows start at 0, one third and two thirds of the toolbar height. For
            // example, a 60-pixel toolbar puts them at 0, 20 and 40.
            speedLabelForeground.Location = new Point(draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER, toolbarImage.Height / 3);
            speedLabelForeground.Size = new Size(gpsSignalImage.Left - 2 * draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER - 1, speedLabelForeground.Height);

            speedLabelBackground.Location = new Point(speedLabelForeground.Left + 1, speedLabelForeground.Top + 1);
            speedLabelBackground.Size = speedLabelForeground.Size;

            positionLabelForeground.Location = new Point(draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER, toolbarImage.Height * 2 / 3);
            // The position row ends at the battery icon instead of the signal icon, so it is wider
            // than the altitude and speed rows.
            positionLabelForeground.Size = new Size(batteryImage.Left - 2 * draveDorNavigationFormProperties.TOOLBAR_ELEMENTS_BORDER - 1, positionLabelForeground.Height);

            positionLabelBackground.Location = new Point(positionLabelForeground.Left + 1, positionLabelForeground.Top + 1);
            positionLabelBackground.Size = positionLabelForeground.Size;

            ResumeLayout();
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region draveDorNavigationForm_Closing
        private void draveDorNavigationForm_Closing(object p_oSender, CancelEventArgs p_oEventArgs)
        {
            // Closing is never cancelled here; the loop is stopped and the flag cleared so no
            // later handler treats it as running.
            infoUpdateThread.Abort();
            infoUpdateThreadIsActive = false;
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region draveDorNavigationForm_GotFocus
        private void draveDorNavigationForm_GotFocus(object sender, EventArgs e)
        {
            // Starting a loop only when the flag is false keeps repeated focus events from running
            // two loops at once.
            if (!infoUpdateThreadIsActive)
            {
                infoUpdateThread = new Thread(InfoUpdateThreadLoop);
                infoUpdateThread.Start();
                infoUpdateThreadIsActive = true;
            }
        }
        #endregion

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        #region draveDorLanguage_LanguageChanged
        private void draveDorLanguage_LanguageChanged(object p_oSender, EventArgs p_oEventArgs)
        {
            // A language change resets all three GPS fields to the new "unavailable" text; real
            // values return with the next GPS events. The hour and icons are not touched.
            BeginInvoke(new draveDorUtils.MethodInvoker(() =>
            {
                altitudeLabelForeground.Text = draveDorLanguage.Instance.AltitudeShortLabel + ": " + draveDorLanguage.Instance.UnavailableLabel;
                altitudeLabelBackground.Text = altitudeLabelForeground.Text;

                speedLabelForeground.Text = draveDorLanguage.Instance.SpeedShortLabel + ": " + draveDorLanguage.Instance.UnavailableLabel;
                speedLabelBackground.Text = speedLabelForeground.Text;

                positionLabelForeground.Text = "Pos.: " + draveDorLanguage.Instance.UnavailableLabel;
                positionLabelBackground.Text = positionLabelForeground.Text;
            }));
        }
        #endregion

        #region SYSTEM_POWER_STATUS_EX2 struct

        /// <summary>
        /// Declared as a class with sequential layout, so it is passed to native code by reference.
        /// The field order and sizes must match the native structure, because the result check
        /// compares against Marshal.SizeOf of this class.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SYSTEM_POWER_STATUS_EX2
        {
            // Fields
            public byte ACLineStatus;
            public byte BatteryFlag;
            /// <summary>
            /// Read as 0 to 100 when known; any larger value selects the no-information image.
            /// </summary>
            public byte BatteryLifePercent;
            public byte Reserved1;
            public uint BatteryLifeTime;
            public uint BatteryFullLifeTime;
            public byte Reserved2;
            public byte BackupBatteryFlag;
            public byte BackupBatteryLifePercent;
            public byte Reserved3;
            public uint BackupBatteryLifeTime;
            public uint BackupBatteryFullLifeTime;
            public uint BatteryVoltage;
            public uint BatteryCurrent;
            public uint BatteryAverageCurrent;
            public uint BatteryAverageInterval;
            public uint BatterymAHourConsumed;
            public uint BatteryTemperature;
            public uint BackupBatteryVoltage;
            public byte BatteryChemistry;
        }

        #endregion

        #region GetSystemPowerStatusEx2

        /// <summary>
        /// Imported from coredll. With fUpdate false, the function returns the values the system
        /// already holds rather than querying the battery driver.
        /// </summary>
        [DllImport("coredll", EntryPoint = "GetSystemPowerStatusEx2")]
        private static extern UInt32 GetSystemPowerStatusEx2(draveDorNavigationForm.SYSTEM_POWER_STATUS_EX2 lpSystemPowerStatus,
                                              uint dwLen, bool fUpdate);

        #endregion
    }
}
