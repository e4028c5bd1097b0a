/*
 * Builds the application's main menu: a background image with six image buttons that open the
 * other screens. The constructor stores the form in the static Instance, hides
 * draveDorMainForm.Instance, creates the controls and wires their Click handlers. It sets only the
 * sizes of the controls; their positions are set in the Resize handler, which lays them out in a
 * grid that depends on whether the window is taller than it is wide. The settings, about,
 * extra-tools and maps screens open as modal dialogs and are disposed after they close. Navigation
 * opens without blocking, and only once a map is loaded.
 */
using System;
using System.Windows.Forms;
using AlphaMobileControls;
using draveDor.Classes;
using draveDor.Properties;
using draveDor.Utils;
using System.Drawing;

namespace draveDor.UI.Forms
{
    public class draveDorMainMenuForm : AlphaForm
    {
        private AlphaPictureBox backgroundPictureBox;
        private AlphaImageButton launchNavigationButton;
        private AlphaImageButton changeMapButton;
        private AlphaImageButton extraToolsButton;
        private AlphaImageButton settingsButton;
        private AlphaImageButton aboutButton;
        private AlphaImageButton exitButton;

        public draveDorMainMenuForm()
        {
            // Instance is assigned before anything else, so the static property points at this
            // form even if a later constructor step throws; building a second menu replaces it.
            Instance = this;

            // InitializeComponent sets the 480x640 client size and the maximized state before the
            // Resize handler is attached below, so those changes do not run the layout code.
            InitializeComponent();
            
            Text = draveDorProperties.DRAVEDOR_TITLE;

            // Until a Resize arrives, every control keeps its default location, because the
            // constructor never places them.
            base.Resize += new EventHandler(draveDorMainMenuForm_Resize);

            // Needs draveDorMainForm.Instance to exist already; this menu is constructed after the
            // main form.
            draveDorMainForm.Instance.Hide();

            // Layout is suspended while the controls are created and added, and it resumes at the
            // end of the constructor.
            this.SuspendLayout();

            backgroundPictureBox = new AlphaPictureBox();
            launchNavigationButton = new AlphaImageButton();
            changeMapButton = new AlphaImageButton();
            extraToolsButton = new AlphaImageButton();
            settingsButton = new AlphaImageButton();
            aboutButton = new AlphaImageButton();
            exitButton = new AlphaImageButton();

            // Every image path is ApplicationDirectory plus a backslash-separated Images subpath.
            // Each button uses the same file for its disabled and normal images, so a disabled
            // button looks like an idle one.
            backgroundPictureBox.Image = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\mainMenuBackground.png");

            launchNavigationButton.DisabledBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\navigateIcon.png");
            launchNavigationButton.ActiveBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\navigateIcon_pressed.png");
            launchNavigationButton.BackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\navigateIcon.png");

            changeMapButton.DisabledBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\chooseMapIcon.png");
            changeMapButton.ActiveBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\chooseMapIcon_pressed.png");
            changeMapButton.BackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\chooseMapIcon.png");

            extraToolsButton.DisabledBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\extraToolsIcon.png");
            extraToolsButton.ActiveBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\extraToolsIcon_pressed.png");
            extraToolsButton.BackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\extraToolsIcon.png");

            aboutButton.DisabledBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\aboutIcon.png");
            aboutButton.ActiveBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\aboutIcon_pressed.png");
            aboutButton.BackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\aboutIcon.png");

            settingsButton.DisabledBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\settingsIcon.png");
            settingsButton.ActiveBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\settingsIcon_pressed.png");
            settingsButton.BackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\settingsIcon.png");

            exitButton.DisabledBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\exitIcon.png");
            exitButton.ActiveBackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\exitIcon_pressed.png");
            exitButton.BackgroundImage = AlphaImage.CreateFromFile(draveDorUtils.ApplicationDirectory + "\\Images\\exitIcon.png");

            backgroundPictureBox.Size = new System.Drawing.Size(draveDorMainMenuFormProperties.MAIN_MENU_BACKGROUND_WIDTH, draveDorMainMenuFormProperties.MAIN_MENU_BACKGROUND_HEIGHT);
            // Size is a struct, so each button receives its own copy of this value.
            System.Drawing.Size buttonSize = new Size(draveDorMainMenuFormProperties.MAIN_MENU_BUTTON_WIDTH, draveDorMainMenuFormProperties.MAIN_MENU_BUTTON_HEIGHT);
            launchNavigationButton.Size = buttonSize;
            changeMapButton.Size = buttonSize;
            extraToolsButton.Size = buttonSize;
            aboutButton.Size = buttonSize;
            settingsButton.Size = buttonSize;
            exitButton.Size = buttonSize;
            

            Controls.Add(launchNavigationButton);
            Controls.Add(changeMapButton);
            Controls.Add(extraToolsButton);
            Controls.Add(aboutButton);
            Controls.Add(settingsButton);
            Controls.Add(exitButton);
            // The background is added after the six buttons, so it comes last in the Controls
            // collection.
            Controls.Add(backgroundPictureBox);

            launchNavigationButton.Click += new EventHandler(launchNavigationButton_Click);
            changeMapButton.Click += new EventHandler(changeMapButton_Click);
            extraToolsButton.Click += new EventHandler(extraToolsButton_Click);
            aboutButton.Click += new EventHandler(aboutButton_Click);
            settingsButton.Click += new EventHandler(settingsButton_Click);
            exitButton.Click += new EventHandler(exitButton_Click);

            this.ResumeLayout();
        }

        #region Buttons event handlers
        private void exitButton_Click(object sender, EventArgs e)
        {
            // Button1 is Yes, so pressing Enter on the dialog confirms the exit.
            DialogResult dialogResult = MessageBox.Show(draveDorLanguage.Instance.ConfirmExitLabel,
                                  draveDorLanguage.Instance.WarningLabel, MessageBoxButtons.YesNo,
                                  MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

            if (dialogResult == DialogResult.Yes)
            {
                // Closes the main form rather than this menu. Answering No leaves everything open.
                draveDorMainForm.Instance.Close();
                return;
            }
        }

        private void settingsButton_Click(object sender, EventArgs e)
        {
            // A new form is built when none exists or the last one was disposed. The result of new
            // is not kept here, so the call depends on the form's constructor storing itself in
            // Instance.
            if (draveDorSettingsForm.Instance == null || draveDorSettingsForm.Instance.IsDisposed)
            {
                new draveDorSettingsForm();
            }
            // ShowDialog blocks until the settings form closes. Disposing it afterwards makes the
            // next click take the IsDisposed branch and build a fresh form.
            draveDorSettingsForm.Instance.ShowDialog();
            draveDorSettingsForm.Instance.Dispose();
        }

        private void aboutButton_Click(object sender, EventArgs e)
        {
            // Same pattern as settings: create if missing or disposed, show modally, then dispose.
            if (draveDorAboutForm.Instance == null || draveDorAboutForm.Instance.IsDisposed)
            {
                
                new draveDorAboutForm();
            }
            draveDorAboutForm.Instance.ShowDialog();
            draveDorAboutForm.Instance.Dispose();
        }

        private void extraToolsButton_Click(object sender, EventArgs e)
        {
            // Same pattern as settings, applied to the extra-tools form.
            if (draveDorExtraToolsForm.Instance == null || draveDorExtraToolsForm.Instance.IsDisposed)
            {
                 new draveDorExtraToolsForm();
            }
            draveDorExtraToolsForm.Instance.ShowDialog();
            draveDorExtraToolsForm.Instance.Dispose();
        }

        private void changeMapButton_Click(object sender, EventArgs e)
        {
            // Same pattern as settings. Any map chosen here is read later through
            // draveDorMap.Instance.MapLoaded when navigation is launched.
            if (draveDorMapsForm.Instance == null || draveDorMapsForm.Instance.IsDisposed)
            {
                
                new draveDorMapsForm();
            }
            draveDorMapsForm.Instance.ShowDialog();
            draveDorMapsForm.Instance.Dispose();
            }

        private void launchNavigationButton_Click(object sender, EventArgs e)
        {
            // The loop ends only when MapLoaded becomes true. Each pass shows the no-map error and
            // then the maps dialog, so closing the dialog without loading a map brings the error
            // back.
            while (!draveDorMap.Instance.MapLoaded)
            {
                MessageBox.Show(draveDorLanguage.Instance.ErrorNoMapSelectedField);
                if (draveDorMapsForm.Instance == null || draveDorMapsForm.Instance.IsDisposed)
                {
                    new draveDorMapsForm();
                }
                draveDorMapsForm.Instance.ShowDialog();
                draveDorMapsForm.Instance.Dispose();
            }

            // The navigation form is opened with Show, not ShowDialog, and it is not disposed
            // here. A later click therefore reuses the existing instance while it stays
            // undisposed.
            if (draveDorNavigationForm.Instance == null || draveDorNavigationForm.Instance.IsDisposed)
            {
                new draveDorNavigationForm();
            }

            draveDorNavigationForm.Instance.Show();
        }
        #endregion

        #region Events

        /// <summary>
        /// Auto align controls in window
        /// </summary>
        void draveDorMainMenuForm_Resize(object sender, System.EventArgs e)
        {
            int basePointX;
            int basePointY;

            int stepX;
            int stepY;

            // A portrait window (taller than wide) gets two columns by three rows. Any other
            // window, a square one included, gets three columns by two rows. Each base point is
            // the centre of the first grid cell minus 75, which centres a button in its cell only
            // when the button is 150 pixels across. Example for 480x640: basePointX = 240/2 - 75 =
            // 45, basePointY = 640/6 - 75 = 106 - 75 = 31, stepX = 240, stepY = 213. That puts the
            // columns at x 45 and 285 and the rows at y 31, 244 and 457.
            if (Height > Width)
            {
                // Subtracting 320 from the half-width centres the background horizontally only if
                // it is 640 pixels wide; at a width of 480 its left edge falls at -80.
                backgroundPictureBox.Location = new System.Drawing.Point(Width / 2 - 320, 0);

                basePointX = Width / 4 - 75;
                basePointY = Height / 6 - 75;

                stepX = Width / 2;
                stepY = Height / 3;

                launchNavigationButton.Location = new System.Drawing.Point(basePointX, basePointY);
                changeMapButton.Location = new System.Drawing.Point(stepX + basePointX, basePointY);
                extraToolsButton.Location = new System.Drawing.Point(basePointX, stepY + basePointY);
                aboutButton.Location = new System.Drawing.Point(stepX + basePointX, stepY + basePointY);
                settingsButton.Location = new System.Drawing.Point(basePointX, stepY * 2 + basePointY);
                exitButton.Location = new System.Drawing.Point(stepX + basePointX, stepY * 2 + basePointY);
            }
            else
            {
                // Example for 640x480: the background sits at y = 240 - 320 = -80, basePointX =
                // 106 - 75 = 31, basePointY = 120 - 75 = 45, stepX = 213, stepY = 240. The three
                // columns fall at x 31, 244 and 457, and the two rows at y 45 and 285.
                backgroundPictureBox.Location = new System.Drawing.Point(0, Height / 2 - 320);

                basePointX = Width / 6 - 75;
                basePointY = Height / 4 - 75;

                stepX = Width / 3;
                stepY = Height / 2;

                launchNavigationButton.Location = new System.Drawing.Point(basePointX, basePointY);
                changeMapButton.Location = new System.Drawing.Point(stepX + basePointX, basePointY);
                extraToolsButton.Location = new System.Drawing.Point(stepX * 2 + basePointX, basePointY);
                aboutButton.Location = new System.Drawing.Point(basePointX, stepY + basePointY);
                settingsButton.Location = new System.Drawing.Point(stepX + basePointX, stepY + basePointY);
                exitButton.Location = new System.Drawing.Point(stepX * 2 + basePointX, stepY + basePointY);
            }
        }
        #endregion

        #region properties

        #region static properties

        /// <summary>
        /// Only the constructor sets this, so it always holds the most recently constructed menu,
        /// or null before any menu exists.
        /// </summary>
        public static draveDorMainMenuForm Instance { get; private set; }
        #endregion 
        #endregion
        

        #region windows forms designer stuff
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so only base.Dispose does any work
            // here unless a container is added.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // draveDorMainMenuForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(480, 640);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "draveDorMainMenuForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Menu.Dispose();
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
        }
    }
