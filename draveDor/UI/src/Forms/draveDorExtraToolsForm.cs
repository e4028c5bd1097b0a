/*
 * Shows a form of extra tools, with a Close menu item and a button that opens the GPS logger form.
 * The constructor stores the new form in the static Instance property and builds the controls in
 * InitializeComponent. It then replaces the title and the Close label with values from the
 * properties and language classes. The button reuses the logger form's Instance or creates a new
 * one, shows it modally, and then disposes it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using draveDor.Classes;
using draveDor.Properties;

namespace draveDor.UI.Forms {
#region Public Classes

    public class draveDorExtraToolsForm : Form {

        #region Public Constructors
        public draveDorExtraToolsForm() {
            // Instance is assigned before the controls are built, and each newly constructed form
            // replaces the previous reference.
            Instance = this;
            InitializeComponent();

            //Load version
            Text = draveDorProperties.DRAVEDOR_TITLE;
            // This overwrites the "Close" text set in InitializeComponent, so it must run after
            // that call.
            closeButton.Text = draveDorLanguage.Instance.CloseLabel;
        }
        #endregion Public Constructors

        #region Public Methods
        /// <summary>
        /// Disposes the form
        /// </summary>
        /// <param name="p_bDisposing">True to dispose managed resources</param>
        protected override void Dispose(bool p_bDisposing) {
            if (p_bDisposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(p_bDisposing);
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.closeButton = new System.Windows.Forms.MenuItem();
            this.gpsLoggerButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.closeButton);
            // 
            // closeButton
            // 
            this.closeButton.Text = "Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            //
            // gpsLoggerButton
            // 
            this.gpsLoggerButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.gpsLoggerButton.Location = new System.Drawing.Point(0, 0);
            this.gpsLoggerButton.Name = "gpsLoggerButton";
            this.gpsLoggerButton.Size = new System.Drawing.Size(240, 50);
            this.gpsLoggerButton.TabIndex = 0;
            this.gpsLoggerButton.Text = "GPS Logger";
            this.gpsLoggerButton.Click += new System.EventHandler(this.gpsLoggerButton_Click);

            // 
            // draveDorExtraToolsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.gpsLoggerButton);
            this.Location = new System.Drawing.Point(0, 0);
            this.Menu = this.mainMenu1;
            this.Name = "draveDorExtraToolsForm";
            this.Text = "draveDorExtraToolsForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
        #endregion Protected Methods

        #region Public Properties

        /// <summary>
        /// Singleton of the <see cref="draveDorExtraToolsForm"/>
        /// </summary>
        public static draveDorExtraToolsForm Instance {
            get;
            private set;
        }
        #endregion Public Properties

        #region Private Fields

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button gpsLoggerButton;
        private System.Windows.Forms.MenuItem closeButton;
        #endregion Private Fields

        #region Private Methods
        /// <summary>
        /// Close the form
        /// </summary>
        /// <param name="p_oSender">Sender</param>
        /// <param name="p_oEventArgs">Arguments</param>
        private void closeButton_Click(object p_oSender, EventArgs p_oEventArgs) {
            //Close the form
            Close();
        }

        private void gpsLoggerButton_Click(object p_oSender, EventArgs p_oEventArgs) {
            // A new logger form is created only when none exists or the last one was disposed. The
            // created object is not stored here; the following calls reach it only through
            // Instance.
            if (!(draveDorExtraGpsLoggerForm.Instance != null && !draveDorExtraGpsLoggerForm.Instance.IsDisposed)) {
                new draveDorExtraGpsLoggerForm();
            }

            // ShowDialog blocks until the logger closes. Disposing it afterwards makes IsDisposed
            // true, so the next click builds a fresh form.
            draveDorExtraGpsLoggerForm.Instance.ShowDialog();
            //Dispose it (a new one will be created when you open the menu again)
            draveDorExtraGpsLoggerForm.Instance.Dispose();
        }
        #endregion Private Methods

    }
    #endregion Public Classes

}
