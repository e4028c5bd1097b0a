/*
 * Builds the main window and starts the app's UI. The constructor registers the static Instance,
 * sets the theme, sizes the form to the screen and creates the hosting control. It then creates
 * the ListBuilder singleton and only after that shows the Browser panel, because Browser and its
 * panels reach the catalog through ListBuilder.Instance.
 */
namespace MediaBaseMobile
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using Fluid;
    using Fluid.Controls;
    using MediaBase.BusinessObjects;
    using MediaBaseMobile.Properties;
    using MediaBaseMobile.UI;

    /// <summary>
    /// The Form1.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// The browser.
        /// </summary>
        private Browser browser;

        /// <summary>
        /// The Instance.
        /// </summary>
        private static Form1 instance;
        #endregion

        #region Constructors

        public Form1()
        {
            Instance = this;
            MediaBaseMobile.UI.Theme.Current = new MediaBaseMobile.UI.DefaultTheme();            // Set theme before initializing components
            this.Width = Screen.PrimaryScreen.Bounds.Width;
            this.Height = Screen.PrimaryScreen.Bounds.Height;

            InitializeComponent();

            // The host is sized from the form's current Width and Height, and its Bounds are then
            // set to its own ClientBounds so that the outer rectangle matches.
            this.fluidHost1.ClientSize = new Size(this.Width, this.Height);
            this.fluidHost1.Bounds = this.fluidHost1.ClientBounds;
            this.fluidHost1.BackColor = Color.Empty;

            // This must come before the Browser is created, because Browser code such as OpenFile
            // and CancelChanges calls ListBuilder.Instance.
            ListBuilder.Instance = new ListBuilder(new XmlManager());

            Browser = new Browser();
            // This shows the Browser filling the host and sliding in from the bottom.
            Browser.ShowMaximized(ShowTransition.FromBottom);
        }

        #endregion
        #region Components

        /// <summary>
        /// The components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.MainMenu mainMenu1;

        /// <summary>
        /// The fluid host1.
        /// </summary>
        private Fluid.Controls.FluidHost fluidHost1;


        /// <summary>
        /// InitializeComponent never assigns components, so here the work falls to base.Dispose,
        /// which disposes the form's child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout(false) group the property changes below so they don't
        /// trigger layout one at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.fluidHost1 = new Fluid.Controls.FluidHost();
            this.SuspendLayout();
            // 
            // fluidHost1
            // 
            this.fluidHost1.Location = new System.Drawing.Point(0, 0);
            this.fluidHost1.Name = "fluidHost1";
            this.fluidHost1.Size = new System.Drawing.Size(240, 268);
            this.fluidHost1.TabIndex = 0;
            this.fluidHost1.Text = "fluidHost1";
            // The device's form always filled the screen; a desktop window is sized by its manager.
            this.fluidHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.fluidHost1);
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.Text = "MediaBase";
            this.ResumeLayout(false);

        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets Browser.
        /// </summary>
        public Browser Browser
        {
            get { return this.browser; }
            set { this.browser = value; }
        }

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static Form1 Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        #endregion
    }
}
