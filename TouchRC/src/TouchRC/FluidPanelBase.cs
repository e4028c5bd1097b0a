/*
 * Base panel that every full-screen panel builds on. InitControl sizes it to the screen, adds a
 * header label and a menu button, then calls the subclass hooks in a fixed order:
 * InitPanelControls, AddControls, then SetControlPositions. The header and menu-button settings
 * are kept in fields, so values set before those controls exist are applied once they are built.
 * The menu button builds a new options bar from GetBarOptions on each tap, and HideOptionsBar acts
 * on the most recent one. Gestures and the Escape key are handled here for every subclass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;
using TouchRC.BarManagers;
using TouchRC.Logic;
using TouchRC.Themes;

namespace TouchRC
{
    /// <summary>
    /// Common base of the full-screen panels: a header with the title and a menu button that opens
    /// the options bar, the gestures that open Now Playing (sweep left) and the remote pad (flick
    /// right), Back on the Escape key, and the screen sizes in scaled pixels.
    /// </summary>
    public abstract class FluidPanelBase : FluidPanel
    {
        private FluidLabel m_Header;
        private FluidButton m_MenuButton;
        private BarManager m_OptionsBar;
        /// <summary>
        /// These fields keep settings made before InitControl runs; the controls that show them are
        /// null until then.
        /// </summary>
        private string m_HeaderText = string.Empty;
        private bool m_ShowHeader = true;
        private bool m_ShowMenuButton = true;
        private bool m_EnableNowPlayingGesture = true;
        private bool m_EnableRemoteControlGesture = true;

        public abstract void AddControls();
        public abstract void SetControlPositions(Classes.ScreenOrientation screenOrientation);
        public abstract void InitPanelControls();
        public abstract void RefreshValues();
        public abstract List<BarOption> GetBarOptions();
        public abstract void Back();

        public string HeaderText
        {
            get { return m_HeaderText; }
            set
            {
                m_HeaderText = value;
                // Before InitControl the label does not exist, so the stored text is passed to its
                // constructor instead.
                if (m_Header != null) m_Header.Text = value;
            }
        }

        public bool ShowHeader
        {
            get { return m_ShowHeader; }
            set
            {
                m_ShowHeader = value;
                if (m_Header != null) m_Header.Visible = value;
                // Re-applying the button setting keeps the rule that the button is hidden whenever
                // the header is hidden, and shows it again if its own flag is still on.
                ShowMenuButton = m_ShowMenuButton;
            }
        }

        public bool ShowMenuButton
        {
            get { return m_ShowMenuButton; }
            set
            {
                m_ShowMenuButton = value;
                // The button shows only when both flags are true; for example, ShowHeader = false
                // hides it even if ShowMenuButton is true.
                if (m_MenuButton != null) m_MenuButton.Visible = value && m_ShowHeader;
            }
        }

        /// <summary>
        /// Both gestures are on unless a panel turns them off; they are read when they happen.
        /// </summary>
        public bool EnableNowPlayingGesture
        {
            get { return m_EnableNowPlayingGesture; }
            set { m_EnableNowPlayingGesture = value; }
        }

        public bool EnableRemoteControlGesture
        {
            get { return m_EnableRemoteControlGesture; }
            set { m_EnableRemoteControlGesture = value; }
        }

        /// <summary>
        /// These settings are stored unscaled and are scaled on every read, so they follow the
        /// current ScaleX and ScaleY.
        /// </summary>
        public int ScreenWidth { get { return ScaleX(AppSettings.ScreenResolution.Width); } }
        public int ScreenHeight { get { return ScaleY(AppSettings.ScreenResolution.Height); } }
        public int BaseControlHeight { get { return ScaleY(AppSettings.BaseControlHeight); } }
        public int ButtonDimensions { get { return ScaleX(AppSettings.ButtonDimensions); } }

        public Rectangle AvailableScreen
        {
            get { return new Rectangle(0, 0, ScreenWidth, ScreenHeight); }
        }

        /// <summary>
        /// Flags a subclass sets before calling this keep their values. The panel's own controls
        /// are made, added and placed after the header, in that order.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();
            Bounds = AvailableScreen;
            BackColor = Theme.CurrentTheme.BackColour;
            ForeColor = Theme.CurrentTheme.HeaderColor;
            GradientFill = true;
            GradientFillOffset = AppSettings.BaseControlHeight;

            // The header stops ButtonDimensions short of the right edge, leaving room for the menu
            // button placed there. Its anchors keep the header stretched and the button pinned to
            // the right.
            m_Header = new FluidLabel(m_HeaderText, 0, 0, ScreenWidth - ButtonDimensions, BaseControlHeight);
            m_Header.Font = Theme.CurrentTheme.HeaderFont;
            m_Header.Alignment = StringAlignment.Center;
            m_Header.LineAlignment = StringAlignment.Center;
            m_Header.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_MenuButton = new FluidButton(string.Empty, ScreenWidth - ButtonDimensions, 0, ButtonDimensions, BaseControlHeight);
            m_MenuButton.BackColor = Color.Empty;
            m_MenuButton.Image = ImageFactory.GetBitmap(ImageTypes.MenuDown);
            m_MenuButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            m_MenuButton.Click += new EventHandler(menuButton_Click);
            Controls.Add(m_Header);
            Controls.Add(m_MenuButton);
            // Assigning the property applies both stored flags to the new controls.
            ShowHeader = m_ShowHeader;

            // The order matters: SetControlPositions places controls that InitPanelControls
            // creates, as MainMenuPanel does with its item list.
            InitPanelControls();
            AddControls();
            SetControlPositions(AppSettings.CurrentOrientation);
        }

        public override void OnGesture(GestureEventArgs e)
        {
            // A gesture whose flag is off falls through to the base handler, as does any other
            // gesture.
            if (e.Gesture == Gesture.LeftSweep && EnableNowPlayingGesture)
            {
                e.Handled = true;
                new NowPlayingPanel().ShowNowPlaying();
            }
            else if (e.Gesture == Gesture.FlickRight && EnableRemoteControlGesture)
            {
                e.Handled = true;
                KeyboardPanel.Instance.ShowKeyboard();
            }
            else
                base.OnGesture(e);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler runs first, so Escape calls Back only if nothing else has handled
            // it.
            base.OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                Back();
            }
        }

        /// <summary>
        /// The options are asked for each time the bar opens.
        /// </summary>
        private void menuButton_Click(object sender, EventArgs e)
        {
            // The previous bar reference is replaced, so only the newest bar can be hidden later.
            m_OptionsBar = new BarManager(GetBarOptions());
            m_OptionsBar.ShowOptionsBar();
        }

        public void HideOptionsBar()
        {
            // The bar is null until the menu button has been tapped once.
            if (m_OptionsBar != null)
                m_OptionsBar.HideOptionsBar();
        }
    }
}
