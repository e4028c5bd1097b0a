/*
 * Runs the now-playing screen: a title, an image button, a progress bar with current-time and
 * total-time labels, and the transport button panel. ShowNowPlaying starts a thread-pool worker
 * that keeps asking the remote computer what is playing. The worker marshals each parsed item onto
 * the form's thread through PasswordForm.Instance.Invoke, and the item ends up in the MediaItem
 * setter. When the item changes, further workers look up the total time and, for video, a cached
 * movie summary; each posts its result back the same way. The worker reads the volatile stop flag
 * and worker number to decide when to quit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using Fluid.Controls;
using Microsoft.Drawing;
using TouchRC.BarManagers;
using TouchRC.Classes;
using TouchRC.Custom_Controls;
using TouchRC.Logic;
using TouchRC.Logging;
using TouchRC.MetadataCaching;
using TouchRC.Themes;

namespace TouchRC
{
    public class NowPlayingPanel : FluidPanelBase
    {
        /// <summary>
        /// These delegate shapes carry worker results into Control.Invoke so the display is changed
        /// on the form's thread.
        /// </summary>
        private delegate void UpdateMedia(MediaBase media);

        private delegate void UpdateMovieSummary (IMediaSummary summary, string title);

        private delegate void UpdateTotalPlayingTime (VmcCMetaData metadata);

        #region Fields

        FluidLabel m_MediaTitle;
        NowPlayingButtonPanel m_ButtonPanel;
        ProgressBar m_ProgressBar;
        FluidLabel m_CurrentTime;
        FluidLabel m_TotalTime;
        TouchButton m_Image; 

        /// <summary>
        /// RefreshValues reads CurrentTrackTime from this field before its own null check, so it
        /// must hold an item first. SetDefaultValues puts a placeholder here.
        /// </summary>
        MediaBase m_MediaItem = null;
        /// <summary>
        /// The shown title and total time can differ from the item's own values: a summary name or
        /// a metadata title can replace the title, and the total time can come from a later query.
        /// </summary>
        string m_DisplayedTitle = String.Empty;
        TimeSpan m_DisplayedTotalTime = TimeSpan.Zero;

        /// <summary>
        /// Volatile because it is written on the UI thread and read by the polling worker's loop
        /// condition.
        /// </summary>
        volatile bool m_WorkerThreadDone = false;
        // Each start hands its worker a new number; a worker whose number is no longer current
        // leaves its loop, so a hide and show never leaves two workers polling.
        volatile int m_WorkerNumber = 0;
        /// <summary>
        /// Makes repeated show or hide calls no-ops, so neither the worker start nor the transition
        /// runs twice.
        /// </summary>
        bool m_IsAlreadyVisible = false;
        /// <summary>
        /// Set only when a summary lookup matches the playing title; while it is null, clicking the
        /// image does nothing.
        /// </summary>
        IMediaSummary m_MediaSummary = null;


        #endregion

        #region Methods

        public void ShowNowPlaying()
        {
            if (!m_IsAlreadyVisible)
            {
                m_IsAlreadyVisible = true;
                // StartAsyncListening resets the display to the placeholder before the slide-in
                // transition shows it.
                StartAsyncListening();
                Show(ShowTransition.MoveLeft);
            }
        }

        public void HideNowPlaying()
        {
            if (m_IsAlreadyVisible)
            {
                m_IsAlreadyVisible = false;
                // This only raises the stop flag. A reply already being received is still applied
                // before the worker leaves its loop.
                StopAsyncListening();
                Close(ShowTransition.MoveRight);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Lays out all the controls in unscaled units and scales each rectangle per control.
        /// Despite its name, progressBarHeight ends up holding the bar's top and is passed as its
        /// Y. The time labels sit 25 above the bar: 20 tall plus a 5 gap.
        /// </summary>
        public override void SetControlPositions(ScreenOrientation screenOrientation)
        {
            int screenHeight = AppSettings.ScreenResolution.Height;
            int screenWidth = AppSettings.ScreenResolution.Width;

            int cSize = AppSettings.BaseControlHeight;
            const int cOffset = 10;

            const int imageHeight = 100;
            int imageWidth = 100;

            int progressBarWidth = screenWidth - (2*cOffset);
            int progressBarLeft = cOffset;
            int progressBarHeight = cSize;

            int buttonPanelLeft = cOffset;
            int buttonPanelWidth = progressBarWidth;

            const int labelAlignmentHeight = 20;

            const int timeControlSpacerHeight = 5;

            int buttonPanelHeight = 40;

            int imageDisplayLeft;
            int imageDisplayTop;
            int labelDisplayLeft;
            int labelDisplayTop;
            int labelDisplayWidth;
            int labelDisplayHeight;
            int buttonPanelTop;

            if (screenOrientation == ScreenOrientation.Landscape)
            {
                //landscape
                imageDisplayLeft = 2*cOffset;
                // Landscape: the 100x100 image sits at (20, 20) and the title starts 10 to its
                // right, at x = 130. The title's height is 100 - cSize, so its bottom lines up
                // with the image's bottom.
                imageDisplayTop = 2*cOffset;

                labelDisplayLeft = imageDisplayLeft + cOffset + imageWidth;
                labelDisplayTop = cSize + cOffset;
                labelDisplayWidth = screenWidth - cOffset - labelDisplayLeft;
                labelDisplayHeight = cOffset + imageHeight - labelDisplayTop;
                buttonPanelHeight = 40;
                buttonPanelTop = screenHeight - (buttonPanelHeight + cOffset);

                // Bar top = screen height - 20 - 40 - cSize, e.g. 240 - 20 - 40 - 30 = 150 when
                // cSize is 30.
                progressBarHeight = screenHeight - (2*cOffset) - buttonPanelHeight - progressBarHeight;

                m_MediaTitle.Alignment = StringAlignment.Near;
                m_MediaTitle.LineAlignment = StringAlignment.Near;
            }
            else
            {
                //portrait
                imageWidth = progressBarWidth;
                // Portrait: the image spans the same width as the bar, so its left edge comes out
                // at 10.
                imageDisplayLeft = (screenWidth - imageWidth)/2;
                imageDisplayTop = cSize + cOffset;
                
                labelDisplayLeft = cOffset;
                labelDisplayTop = cOffset + imageDisplayTop + imageHeight;
                labelDisplayWidth = progressBarWidth;
                // 90 tall: two 40-high button rows, the 5 gap NowPlayingButtonPanel puts between
                // them, and 5 to spare.
                buttonPanelHeight = 2*buttonPanelHeight + cOffset;
                buttonPanelTop = screenHeight - (cOffset + buttonPanelHeight);
                // E.g. screen height 400 and cSize 30: the button panel top is 300 and the bar top
                // is 300 - 40 = 260. The time labels then sit at 235 and the title at 150, so the
                // title is 75 tall.
                progressBarHeight = buttonPanelTop - (cOffset + progressBarHeight);
                // The title reaches from its top down to 10 above the time labels.
                labelDisplayHeight = (progressBarHeight - (labelAlignmentHeight + timeControlSpacerHeight)) - cOffset - labelDisplayTop;

                m_MediaTitle.Alignment = StringAlignment.Center;
            }

            // The time labels split the bar width in half: current time on the left, total time on
            // the right (set to Far alignment in InitControl).
            int currentTimeWidth = progressBarWidth/2;

            int currentTimeTop = progressBarHeight - (labelAlignmentHeight + timeControlSpacerHeight);

            int currentTimeLeft = cOffset;

            int totalTimeLeft = cOffset + currentTimeWidth;

            // The bar is always cSize tall; only its top moves with the orientation.
            m_ProgressBar.Bounds = new Rectangle(
                m_ProgressBar.ScaleX(progressBarLeft),
                m_ProgressBar.ScaleY(progressBarHeight),
                m_ProgressBar.ScaleX(progressBarWidth),
                m_ProgressBar.ScaleY(cSize)
                );

            // SetNewBounds also re-lays the transport buttons inside the panel.
            m_ButtonPanel.SetNewBounds = new Rectangle(
                m_ButtonPanel.ScaleX(buttonPanelLeft),
                m_ButtonPanel.ScaleY(buttonPanelTop),
                m_ButtonPanel.ScaleX(buttonPanelWidth),
                m_ButtonPanel.ScaleY(buttonPanelHeight));

            m_MediaTitle.Bounds = new Rectangle(
                m_MediaTitle.ScaleX(labelDisplayLeft),
                m_MediaTitle.ScaleY(labelDisplayTop),
                m_MediaTitle.ScaleX(labelDisplayWidth),
                m_MediaTitle.ScaleY(labelDisplayHeight));

            m_CurrentTime.Bounds = new Rectangle(
                m_CurrentTime.ScaleX(currentTimeLeft),
                m_CurrentTime.ScaleY(currentTimeTop),
                m_CurrentTime.ScaleX(currentTimeWidth),
                m_CurrentTime.ScaleY(labelAlignmentHeight));

            m_TotalTime.Bounds = new Rectangle(
                m_TotalTime.ScaleX(totalTimeLeft),
                m_TotalTime.ScaleY(currentTimeTop),
                m_TotalTime.ScaleX(currentTimeWidth),
                m_TotalTime.ScaleY(labelAlignmentHeight));

            m_Image.Bounds = new Rectangle(
                m_Image.ScaleX(imageDisplayLeft),
                m_Image.ScaleY(imageDisplayTop),
                m_Image.ScaleX(imageWidth),
                m_Image.ScaleY(imageHeight));

            // Must run last, because it reads the bounds just given to the time label, title and
            // image.
            AdjustTextAndImagePositions();
        }

        /// <summary>
        /// Each label is written only when its text differs, which avoids needless repaints. A
        /// changed title re-runs the portrait resizing, because its wrapped height can change.
        /// </summary>
        public override void RefreshValues()
        {
            // The bar gets the item's position and the displayed total time, which may come from a
            // metadata query rather than from the item.
            m_ProgressBar.SetNewValues(m_MediaItem.CurrentTrackTime, m_DisplayedTotalTime);

            if (m_MediaItem != null)
                if (m_CurrentTime.Text != m_MediaItem.CurrentTrackTime.ToString())
                    m_CurrentTime.Text = m_MediaItem.CurrentTrackTime.ToString();

            if (m_TotalTime.Text != m_DisplayedTotalTime.ToString())
                m_TotalTime.Text = m_DisplayedTotalTime.ToString();

            if (m_MediaTitle.Text != m_DisplayedTitle)
            {
                m_MediaTitle.Text = m_DisplayedTitle;
                AdjustTextAndImagePositions();
            }
        }

        public override void AddControls()
        {
            Controls.Add(m_CurrentTime);
            Controls.Add(m_MediaTitle);
            Controls.Add(m_ButtonPanel);
            Controls.Add(m_ProgressBar);
            Controls.Add(m_TotalTime);
            Controls.Add(m_Image);
        }

        /// <summary>
        /// Only creates the controls; their layout comes from SetControlPositions and their colours
        /// from InitControl.
        /// </summary>
        public override void InitPanelControls()
        {
            m_TotalTime = new FluidLabel();
            m_ProgressBar = new ProgressBar();
            m_ButtonPanel = new NowPlayingButtonPanel();
            m_MediaTitle = new FluidLabel();
            m_CurrentTime = new FluidLabel();
            m_Image = new TouchButton();
        }

        public override List<BarOption> GetBarOptions()
        {
            return new List<BarOption>();
        }

        public override void Back()
        {

        }

        private void home_Click(object sender, EventArgs e)
        {
            HideOptionsBar();
            MainMenuPanel.Instance.ShowAndSelectSelectedItem();
        }

        protected override void InitControl()
        {
            // The label settings below use the controls from InitPanelControls, so those must
            // already exist when base.InitControl returns.
            base.InitControl();
            EnableNowPlayingGesture = false;

            HeaderText = "Now Playing";

            m_TotalTime.Alignment = StringAlignment.Far;
            m_CurrentTime.ForeColor = Theme.CurrentTheme.HeaderColor;
            m_TotalTime.ForeColor = Theme.CurrentTheme.HeaderColor;
            m_MediaTitle.ForeColor = Theme.CurrentTheme.HeaderColor;

            // Clicking the image opens the metadata panel, but only once a movie summary has
            // matched the playing title.
            m_Image.Click += m_Image_Click;
        }

        void m_Image_Click(object sender, EventArgs e)
        {
            if (m_MediaSummary != null)
            {
                MetadataPanel.ShowMetadataPanel(m_MediaSummary, false);
            }
        }

        /// <summary>
        /// A right sweep hides the screen and is marked handled, so the base class does not also
        /// act on it; every other gesture goes to the base.
        /// </summary>
        public override void OnGesture(GestureEventArgs e)
        {
            if(e.Gesture == Gesture.RightSweep)
            {
                e.Handled = true;
                HideNowPlaying();
            }
            else
                base.OnGesture(e);
        }

        /// <summary>
        /// Portrait only. The title is measured wrapped to its label width and placed 10 above the
        /// time labels, keeping its bottom there, and the image is stretched down to 10 above the
        /// title. For example, time top 250 and title height 40 give title top 200, so an image at
        /// top 40 becomes 150 tall.
        /// </summary>
        void AdjustTextAndImagePositions()
        {
            if (AppSettings.CurrentOrientation == ScreenOrientation.Portrait)
            {
                Size calculatedSize;

                using (Graphics g = CreateGraphics())
                {
                    calculatedSize = g.MeasureStringEx(m_DisplayedTitle, Theme.CurrentTheme.StandardFont, m_MediaTitle.ClientRectangle.Width);
                }

                int spacerHeight = 10;

                // Worked in unscaled units: time-label top - 10 - the measured title height gives
                // the title's top, and the image height is taken from that point.
                int newLabelTopPosition = m_CurrentTime.UnscaleY(m_CurrentTime.Top) - (spacerHeight + (m_CurrentTime.UnscaleY(
                    calculatedSize.Height)));
                int newImageHeight = newLabelTopPosition - spacerHeight - (m_Image.UnscaleY(m_Image.Top));

                // Converted back to pixels before being applied to the controls.
                newLabelTopPosition = m_MediaTitle.ScaleY(newLabelTopPosition);
                newImageHeight = m_Image.ScaleY(newImageHeight);

                // Height is set before Top, so it is computed from the old top and the label keeps
                // its previous bottom edge.
                m_MediaTitle.Height = m_MediaTitle.Top + m_MediaTitle.Height - newLabelTopPosition;
                m_MediaTitle.Top = newLabelTopPosition;
                m_Image.Height = newImageHeight;
            }
        }

        #endregion

        #region Property

        /// <summary>
        /// Runs on the UI thread for each poll result. Setting the same reference does nothing, and
        /// null falls back to the placeholder.
        /// </summary>
        public MediaBase MediaItem
        {
            get { return m_MediaItem; }
            set
            {
                if (!ReferenceEquals(m_MediaItem, value))
                {
                    if (value == null)
                        SetDefaultValues();
                    else
                    {
                        // Items are compared by ToString and runtime type. A new object for the
                        // same title on each poll skips this block, so only the position refreshes
                        // and a found summary or poster is kept.
                        if ((m_MediaItem.ToString() != value.ToString())|| (m_MediaItem.GetType() != value.GetType()))
                        {
                            m_MediaSummary = null; //this forces an update of the image & metadata
                            m_Image.Image = value.Image;
                            m_DisplayedTitle = value.ToString();
                            // A zero total time is looked up on a worker; until the result is
                            // posted, the bar and label use the previous displayed total time.
                            if (value.TotalTrackTime.TotalSeconds == 0)
                            {
                                //query the total track time, which also updates the title.  This is done on it's own
                                //thread so that it won't bog down this UI thread
                                ThreadPool.QueueUserWorkItem(new WaitCallback(QueryTotalTime));
                            }
                            else
                            {
                                m_DisplayedTotalTime = value.TotalTrackTime;
                            }

                            // The summary lookup runs only for video and only when the cache
                            // folder exists. It receives the current title so that a late result
                            // for an earlier item can be discarded.
                            if (value is MediaVideo) //only run this for video
                            {
                                if (MainMenuPanel.CurrentComputer.MetadataCacheDir != null && Directory.Exists(MainMenuPanel.CurrentComputer.MetadataCacheDir.FullName))
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(QueryMovieSummary), m_DisplayedTitle);
                            }
                        }

                        // Assigned only after the comparison above, which still needs the previous
                        // item.
                        m_MediaItem = value;
                        RefreshValues();
                    }
                }
            }
        }

        #endregion

        #region Async (threading)

        /// <summary>
        /// Raising the number before passing it makes any earlier worker fail its loop check, even
        /// one that has not yet seen a stop flag.
        /// </summary>
        void StartAsyncListening()
        {
            SetDefaultValues();
            m_WorkerThreadDone = false;
            ThreadPool.QueueUserWorkItem(new WaitCallback(PollMedia), ++m_WorkerNumber);
        }

        void StopAsyncListening()
        {
            m_WorkerThreadDone = true;
        }

        /// <summary>
        /// Runs on the UI thread through Invoke, so the setter's control updates are made on the
        /// form's thread.
        /// </summary>
        private void UpdateMediaMethod(MediaBase media)
        {
            MediaItem = media;
        }

        /// <summary>
        /// Runs on a worker until StopAsyncListening, a later start or an error reply. Invoke blocks
        /// until the UI thread has applied each item. Sleep(0) only yields, so the pace is set by
        /// OpenAndReceive.
        /// </summary>
        private void PollMedia(object stateInfo)
        {
            UpdateMedia updateDelegate = UpdateMediaMethod;

            // The client is initialised once per worker, for the computer that is current when
            // polling starts.
            AsynchronousClient.Init(MainMenuPanel.CurrentComputer);
            while (!m_WorkerThreadDone && (int)stateInfo == m_WorkerNumber)
            {
                MediaBase media;
                string reply;
                try
                {
                    reply =  AsynchronousClient.OpenAndReceive();
                    // An ERROR reply stops this worker and shows the reply text through the
                    // password form. Polling does not resume until the screen is shown again.
                    if (reply.StartsWith("ERROR"))
                    {
                        m_WorkerThreadDone = true;

                        //display the password dialog
                        PasswordForm.DisplayError displayMethod = PasswordForm.Instance.DisplayErrorMethod;
                        PasswordForm.Instance.Invoke(displayMethod, reply);
                    }
                    else
                    {
                        // Parses the reply into a media item; Invoke then waits until the setter
                        // has applied it.
                        media = ListenerLogic.ParseReturnValue(reply);

                        PasswordForm.Instance.Invoke(updateDelegate, media);
                    }
                }
                catch (Exception e)
                {
                    // A failed receive or parse is logged and the loop tries again at once on its
                    // next pass.
                    Logger.LogMessage("Error retrieving currently playing media: {0}", e.Message);
                }
                Thread.Sleep(0);
            }
        }

        /// <summary>
        /// Runs on the UI thread. A summary looked up for an item that is no longer playing is
        /// dropped. A non-empty summary name replaces the title. The poster is loaded only if its
        /// file exists.
        /// </summary>
        private void UpdateMovieMethod(IMediaSummary summary, string title)
        {
            //not sure why you would ever send a null object, but this has been done...
            if(summary != null && m_MediaItem.ToString() == title)
            {
                m_MediaSummary = summary;

                if (!String.IsNullOrEmpty(summary.Name))
                {
                    m_DisplayedTitle = summary.Name;
                }

                // The poster is decoded through the imaging factory and becomes the image button's
                // picture; a missing file leaves the current image.
                if ((summary.Poster != null) && (File.Exists(summary.Poster.FullName)))
                {
                    IImagingFactory factory = ImagingFactory.GetImaging();
                    IImage img;
                    factory.CreateImageFromFile(summary.Poster.FullName, out img);
                    m_Image.Image = img;
                }

                // If the total time is still zero, the summary match triggers another total-time
                // query.
                if (m_DisplayedTotalTime == TimeSpan.Zero)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(QueryTotalTime));
                }
            }
        }

        /// <summary>
        /// Runs on a worker. The lookup uses the title the item had when it was queued, and
        /// m_MediaSummary is set on the UI thread.
        /// </summary>
        private void QueryMovieSummary(object stateInfo)
        {
            UpdateMovieSummary updateDelegate = UpdateMovieMethod;

            // When no cached summary is found, nothing is posted and the title and image stay as
            // they were.
            IMediaSummary summary = MainMenuPanel.CurrentComputer.MetadataCollection.QueryFileName((string)stateInfo);

            if (summary != null)
            {
                // The queued title is passed along so UpdateMovieMethod can compare it with the
                // item playing at that moment.
                PasswordForm.Instance.Invoke(updateDelegate, summary, stateInfo);   //have to invoke back onto the ui thread.. otherwise bad things happen
            }
        }

        /// <summary>
        /// The duration always replaces the displayed total. The labels show the new values at the
        /// next RefreshValues, for example when the next poll assigns a new object.
        /// </summary>
        private void UpdateTotalTimeMethod(VmcCMetaData metadata)
        {
            m_DisplayedTotalTime = metadata.Duration;

            // The metadata title is used only when it is non-null and differs from the item's own
            // Title.
            if((m_MediaItem.Title != metadata.Title) && (metadata.Title != null))
                m_DisplayedTitle = metadata.Title;
        }

        private void QueryTotalTime(object stateInfo)
        {
            UpdateTotalPlayingTime updateTotalPlayingTimeDelegate = UpdateTotalTimeMethod;
            // A new remote is created for each query, against whichever computer is current when
            // the worker runs.
            VmcControllerRemote remote = new VmcControllerRemote(MainMenuPanel.CurrentComputer);
            VmcCMetaData metaData = remote.GetCurrentlyPlayingMetaData();

            // If no metadata comes back, nothing is posted and the total time stays as it was.
            if (metaData != null)
                PasswordForm.Instance.Invoke(updateTotalPlayingTimeDelegate, metaData);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Puts a zero-length "No Selected Title" placeholder in place of the item. Clearing the
        /// summary disables the image click, and RefreshValues pushes these values to the controls.
        /// </summary>
        void SetDefaultValues()
        {
            MediaBase mb = new MediaBase();
            mb.CurrentTrackTime = TimeSpan.Zero;
            mb.Image = ImageFactory.GetMenuOptionImage(MenuItemOption.MusicQueue);
            mb.PlayState = false;
            mb.Title = "No Selected Title";
            mb.TotalTrackTime = TimeSpan.Zero;

            // The field is set directly rather than through MediaItem, so the placeholder never
            // starts a background query.
            m_MediaItem = mb;

            m_DisplayedTitle = mb.Title;
            m_Image.Image = mb.Image;
            m_MediaSummary = null;

            RefreshValues();
        }
        #endregion
    }
}
