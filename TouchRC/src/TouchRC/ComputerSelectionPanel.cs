/*
 * Panel that lists the known computers and lets the user pick one or add a new one. The panel's
 * lifecycle overrides build the list box (InitPanelControls), add it (AddControls), wire it up
 * (InitControl) and size it (SetControlPositions). Clicking a computer builds and shows that
 * computer's main menu panel, and the plus bar option opens a ComputerConfigPanel in the New
 * state. A static field keeps one panel, and Instance returns it or creates it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;
using TouchRC.BarManagers;
using TouchRC.Classes;
using TouchRC.ListBoxes;
using TouchRC.Logic;

namespace TouchRC
{
    public class ComputerSelectionPanel : FluidPanelBase
    {
        /// <summary>
        /// Shared panel returned by Instance; it is replaced by whichever panel last ran
        /// InitControl.
        /// </summary>
        static ComputerSelectionPanel instance;
        private ComputerListBox m_ComputerListBox;

        #region Override Functions

        public override void AddControls()
        {
            this.Controls.Add( m_ComputerListBox );
        }
        /// <summary>
        /// The list box takes 80% of the screen width, centred, with one BaseControlHeight of
        /// margin above and below; e.g. ScreenWidth 480 gives width 480 - 96 = 384 and left (480 -
        /// 384) / 2 = 48.
        /// </summary>
        public override void SetControlPositions( Classes.ScreenOrientation screenOrientation )
        {
            int width = ( ScreenWidth - (int)( ScreenWidth * 0.2 ) );
            int left = ( ScreenWidth - width ) / 2;
            m_ComputerListBox.Bounds = new Rectangle( left, BaseControlHeight, width, ScreenHeight - ( 2 * BaseControlHeight ) );
        }
        public override void InitPanelControls()
        {
            m_ComputerListBox = new ComputerListBox();
        }
        /// <summary>
        /// Leaves edit mode before reloading the computers, then invalidates so the panel repaints
        /// with the new data.
        /// </summary>
        public override void RefreshValues()
        {
            m_ComputerListBox.EditMode = false;
            m_ComputerListBox.UpdateData();
            Invalidate();
        }
        /// <summary>
        /// Builds two new options on every call, in bar order: settings (cogs) first, then add
        /// (plus), each with its own click handler attached.
        /// </summary>
        public override List<BarOption> GetBarOptions()
        {
            List<BarOption> options = new List<BarOption>();
            BarOption editComputers = new BarOption();
            editComputers.Image = ImageFactory.GetBitmap( ImageTypes.Cogs );
            editComputers.Click += new System.EventHandler<System.EventArgs>( editComputers_Click );
            BarOption addComputer = new BarOption();
            addComputer.Image = ImageFactory.GetBitmap( ImageTypes.Plus );
            addComputer.Click += new System.EventHandler<System.EventArgs>( addComputer_Click );
            
            options.Add( editComputers );
            options.Add( addComputer );
            
            return options;
        }

        public override void Back()
        {
            
        }

        void editComputers_Click( object sender, System.EventArgs e )
        {
            HideOptionsBar();
            MessageDialog.Show( "Not Implemented yet.", "OK" );
        }

        /// <summary>
        /// Hides the options bar before sliding a new-computer ConfigPanel up from the bottom.
        /// </summary>
        private void addComputer_Click( object sender, System.EventArgs e )
        {
            HideOptionsBar();
            ComputerConfigPanel panel = new ComputerConfigPanel( ComputerConfigState.New );
            panel.ShowMaximized( ShowTransition.FromBottom );
        }
        #endregion

        #region Private Variables/Properties

        #endregion

        #region Constructor

        #endregion

        #region Component Initialization

        protected override void Initialize()
        {
            base.Initialize();
        }

        #endregion

        #region Control Settings

        /// <summary>
        /// Header and gesture flags are set before base.InitControl runs. m_ComputerListBox is used
        /// here, so InitPanelControls must already have created it or these lines throw a
        /// NullReferenceException.
        /// </summary>
        protected override void InitControl()
        {
            HeaderText = "Choose Computer";
            EnableNowPlayingGesture = false;
            EnableRemoteControlGesture = false;
            base.InitControl();
            instance = this;
            this.Bounds = AvailableScreen;
            this.m_ComputerListBox.ItemClick += new System.EventHandler<ListBoxItemEventArgs>(m_ComputerListBox_ItemClicked);
            this.m_ComputerListBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_ComputerListBox.DataBound += new System.EventHandler<TemplateEventArgs>( m_ComputerListBox_DataBound );
            ShowMenuButton = true;
        }


        public override void Focus()
        {
            m_ComputerListBox.Focus();
        }
        #endregion

        /// <summary>
        /// Lazily creates the panel on first use; later calls return the stored one.
        /// </summary>
        public static ComputerSelectionPanel Instance
        {
            get
            {
                if ( instance == null )
                {
                    instance = new ComputerSelectionPanel();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns the list box's own Computers list, not a copy.
        /// </summary>
        public List<ComputerListBoxItem> ComputerList
        {
            get
            {
                return m_ComputerListBox.Computers;
            }
        }

        private void m_ComputerListBox_DataBound( object sender, TemplateEventArgs e )
        {
        }

        /// <summary>
        /// Only ComputerListBoxItem entries open a menu. Any other or null item shows the
        /// connection message instead.
        /// </summary>
        void m_ComputerListBox_ItemClicked( object sender, ListBoxItemEventArgs e )
        {
            ComputerListBoxItem item = e.Item as ComputerListBoxItem;
            if ( item != null )
            {
                // The menu panel loads its values before it is shown, and its first option is
                // selected after it is visible.
                MainMenuPanel panel = MainMenuPanel.GenerateMainMenuPanel( item );
                panel.RefreshValues();
                panel.ShowMaximized();
                panel.SelectFirstOption();
            }
            else
            {
                MessageDialog.Show( "Could not establish connection", "OK" );
            }
        }
    }
}
