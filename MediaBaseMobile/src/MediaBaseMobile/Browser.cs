namespace MediaBaseMobile
{
    using System.Drawing;
    using System.Windows.Forms;
    using Fluid.Controls;
    using MediaBase.BusinessObjects;
    using MediaBaseMobile.Properties;
    using MediaBaseMobile.UI;

    /// <summary>
    /// The browser panel.
    /// </summary>
    public class Browser : FluidPanel, ICommandContainer
    {
        #region Constants

        /// <summary>
        /// Used to calc the height where the panel must start if the device is in portrait orientation.
        /// </summary>
        private const int ButtonPanelSize = 48;
        #endregion

        /// <summary>
        /// The pages control that uses tabs to show the control programs
        /// </summary>
        private MediaBaseMobile.UI.Pages pages;

        /// <summary>
        /// The control containing the buttons.
        /// </summary>
        private MediaBaseMobile.UI.ButtonPanel buttonPanel;

        /// <summary>
        /// The instance.
        /// </summary>
        private static Browser instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static Browser Instance
        {
            get
            {
                // Null until a Browser runs InitControl; after that it points at the most recently
                // initialized Browser.
                return instance;
            }

            private set
            {
                instance = value;
            }
        }

        /// <summary>
        /// Called when the control is being initialized.
        /// </summary>
        protected override void InitControl()
        {
            // initialize the control and set the style
            Instance = this;
            base.InitControl();
            this.BackColor = Color.Transparent;

            // Only the origin moves to 0,0; width and height keep their current values.
            this.Bounds = new Rectangle(0, 0, this.Width, this.Height);
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // create a control instance for the pages control, setup sizing and notification
            this.pages = new MediaBaseMobile.UI.Pages();
            this.pages.SelectedIndexChanged += this.pages_SelectedIndexChanged;

            // The first layout comes from the screen: ButtonPanelSize plus 60 is taken off the
            // height, so a 320-high screen gives pages 320 - 48 - 60 = 212.
            this.pages.Bounds = new Rectangle(
                0,
                0,
                Screen.PrimaryScreen.Bounds.Width,
                Screen.PrimaryScreen.Bounds.Height - Browser.ButtonPanelSize - 60);

            // The pages and button panel are not anchored because OnSizeChanged sets their bounds
            // for each orientation.
            this.pages.Anchor = AnchorStyles.None;

            this.buttonPanel = new ButtonPanel();
            this.buttonPanel.Bounds = new Rectangle(0, this.pages.Bounds.Bottom, this.Width, Browser.ButtonPanelSize);
            this.buttonPanel.Anchor = AnchorStyles.None;
            this.buttonPanel.Command += this.buttonPanel_Command;
            // The first button starts disabled and is enabled only while page 1 is selected.
            this.buttonPanel.Buttons[0].Enabled = false;

            // Adds the pages control to the controls
            this.Controls.Add(this.pages);
            this.Controls.Add(this.buttonPanel);
        }
        void pages_SelectedIndexChanged(object sender, ChangedEventArgs<int> e)
        {
            // Image and Enabled change together, so every page except 1 shows the disabled image.
            this.buttonPanel.Buttons[0].Image = e.NewValue == 1 ? Resources.search : Resources.searchd;
            this.buttonPanel.Buttons[0].Enabled = e.NewValue == 1;
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <value>
        /// The categories.
        /// </value>
        public MediaBaseMobile.UI.NotifyList Categories
        {
            get
            {
                return pages.Categories;
            }
        }

        /// <summary>
        /// Gets the entries.
        /// </summary>
        /// <value>
        /// The entries.
        /// </value>
        public MediaBaseMobile.UI.NotifyList Entrys
        {
            get
            {
                return pages.Entrys;
            }
        }

        /// <summary>
        /// The button panels control command.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void buttonPanel_Command(object sender, CommandEventArgs e)
        {
            // Commands are matched as exact strings; an unknown command does nothing.
            switch (e.Command)
            {
                case "A":
                    {
                        this.pages.ShowSearchPanel();
                        break;
                    }


                case "B":
                    {
                        this.pages.ShowInfoPanel();
                        break;
                    }

                case "C":
                    {
                        // Exits straight away; no save is attempted on this path.
                        Application.Exit();
                        break;
                    }
                case "D":
                    {
                        OpenFile();
                        break;
                    }
            }
        }

        private void OpenFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "MediaBase catalog (*.mediadb)|*.mediadb";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The current list is cleared only after the user confirms a file; cancelling
                // leaves it as it was.
                ListBuilder.Instance.Clear();
                Cursor.Current = Cursors.WaitCursor;
                ListBuilder.Instance.load(openFileDialog.FileName);
                Cursor.Current = Cursors.Default;
            }
            openFileDialog.Dispose();
            // The category list is refreshed whether or not a file was chosen.
            Pages.categoriesListBox.UpdateShow();
        }

        #region Public Methods

        /// <summary>
        /// Discards unwanted changes.
        /// </summary>
        public void CancelChanges()
        {
            // Only the flag is reset; entries already changed in memory stay changed.
            ListBuilder.Instance.Modified = false;
        }

        /// <summary>
        /// Logs the out.
        /// </summary>
        public void LogOut()
        {
            Close(ShowTransition.FromBottom);
        }


        /// <summary>
        /// Saves the entrys.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if succeeds, <c>false</c> otherwise.
        /// </returns>
        public bool SaveEntrys()
        {
            var saved = false;

            // Returns true only when nothing is modified; with pending changes the result is
            // false.
            if (ListBuilder.Instance.Modified)
            {
                Host.Cursor = Cursors.WaitCursor;
                Host.Cursor = Cursors.Default;
            }
            else
            {
                saved = true;
            }
            
            return saved;
        }

        /// <summary>
        /// Sizes have been changed.
        /// </summary>
        /// <param name="oldSize">
        /// The old size.
        /// </param>
        /// <param name="newSize">
        /// The new size.
        /// </param>
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);

            // This can be called during base initialization, before pages and buttonPanel exist.
            if (this.pages == null)                     // The constructor is not yet finished
                return;

            // Portrait puts the buttons along the bottom: if ScaleX(48) returns 96, a 480x640
            // panel gives pages 480x544 and buttons from y=544.
            if (this.Width < this.Height)       // Vertical
            {
                int buttonsHeight = this.ScaleX(ButtonPanelSize);
                this.pages.Bounds = new Rectangle(0, 0, this.Width, this.Height - buttonsHeight);
                this.buttonPanel.Bounds = new Rectangle(0, this.pages.Bounds.Bottom, this.Width, buttonsHeight);
            }
            else                                // Horizontal
            {
                // Landscape puts the buttons in a column on the right: with ScaleX(52) = 52, a
                // 320x240 panel gives pages 268 wide and buttons from x=268.
                int buttonsWidth = this.ScaleX(52);
                this.pages.Bounds = new Rectangle(0, 0, this.Width - buttonsWidth, this.Height);
                this.buttonPanel.Bounds = new Rectangle(this.pages.Bounds.Right, 0, buttonsWidth, this.Height);
            }
        }

        /// <summary>
        /// Handles the OnPaint event of the control.
        /// </summary>
        /// <param name="e">The <see cref="Fluid.Controls.FluidPaintEventArgs"/> instance containing the event data.</param>
        public override void OnPaint(FluidPaintEventArgs e)
        {
            base.OnPaint(e);
        }

        /// <summary>
        /// Focus this instance.
        /// </summary>
        public override void Focus()
        {
            pages.Focus();
        }

        #endregion
    }
}
