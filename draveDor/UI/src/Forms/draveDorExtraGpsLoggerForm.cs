using System;
using System.Windows.Forms;
using System.Drawing;
using draveDor.Classes;

namespace draveDor.UI.Forms
{
	/// <summary>
	/// GPS logger form.
	/// </summary>
	public class draveDorExtraGpsLoggerForm : Form
    {
        /// <summary>
        /// Designer components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Main menu.
        /// </summary>
        private MainMenu mainMenu1;

        /// <summary>
        /// Close menu item.
        /// </summary>
        private MenuItem closeButton;

        /// <summary>
        /// Log text box.
        /// </summary>
        private TextBox logTextBox;

        /// <summary>
        /// Pause or resume menu item.
        /// </summary>
        private MenuItem pauseResumeButton;

        /// <summary>
        /// Form instance.
        /// </summary>
        public static draveDorExtraGpsLoggerForm Instance { get; private set; }

        /// <summary>
        /// Signalize, that GPS logger is listenning.
        /// </summary>
        private bool _isListenning = true;

        /// <summary>
        /// Text buffer that GPS logger fires when it is in pause.
        /// </summary>
        private string _pauseTextBuffer = "";

		/// <summary>
		/// Creates form.
		/// </summary>
		public draveDorExtraGpsLoggerForm()
		{
			// Open first opened instance singleton.
			draveDorExtraGpsLoggerForm.Instance = this;

			// Initialize componenets.
			this.InitializeComponent();
			// The window exists from here, as on the device, so the handler below can BeginInvoke at once.
			this.CreateHandle();

			// Hang on draveDorGpsLogger event.
			draveDorGpsLogger.Instance.TextChanged += this.draveDorGpsLogger_TextChanged;

			// Transfer all the draveDorGpsLogger buffer to textbox.
			this.logTextBox.Text = draveDorGpsLogger.Instance.Text;

			// Create GPS provider if it is not created.
			if (draveDor.GPS.draveDorGpsProvider.Instance == null)
			{
				// The new provider is not stored here; it is created only when Instance is null,
				// so opening this form again never adds a second one.
				new draveDor.GPS.draveDorGpsProvider();
			}

			// Register close form event.
			this.Closing += this.draveDorExtraGpsLoggerForm_Closing;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the form controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.closeButton = new MenuItem();
            this.logTextBox = new TextBox();
            this.pauseResumeButton = new MenuItem();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.closeButton);
            this.mainMenu1.MenuItems.Add(this.pauseResumeButton);
            // 
            // closeButton
            // 
            this.closeButton.Text = "Close";
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            // 
            // logTextBox
            // 
            this.logTextBox.AcceptsReturn = true;
            this.logTextBox.AcceptsTab = true;
            this.logTextBox.BorderStyle = BorderStyle.None;
            this.logTextBox.Dock = DockStyle.Fill;
            this.logTextBox.Location = new Point(0, 0);
            this.logTextBox.Multiline = true;
            this.logTextBox.Name = "logTextBox";
            this.logTextBox.ReadOnly = true;
            this.logTextBox.ScrollBars = ScrollBars.Vertical;
            this.logTextBox.Size = new Size(240, 294);
            this.logTextBox.TabIndex = 0;
            // 
            // pauseResumeButton
            // 
            this.pauseResumeButton.Text = "Pause listening";
            this.pauseResumeButton.Click += new EventHandler(this.PauseResumeButton_Click);
            // 
            // draveDorExtraGpsLoggerForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 294);
            this.Controls.Add(this.logTextBox);
            this.Location = new Point(0, 0);
            this.Menu = this.mainMenu1;
            this.Name = "draveDorExtraGpsLoggerForm";
            this.Text = "draveDorExtraGpsLogger";
            this.WindowState = FormWindowState.Maximized;
            this.ResumeLayout(false);
        }

        /// <summary>
		/// Closes form if close slider is clicked.
		/// </summary>
		/// <param name="p_oSender">Object that called this form.</param>
		/// <param name="p_oEventArgs">Event arguments from previous object.</param>
		private void closeButton_Click(object p_oSender, EventArgs p_oEventArgs)
		{
			// Close raises Closing, whose handler unhooks this form from the logger's TextChanged
			// event.
			this.Close();
		}

        /// <summary>
        /// Updates text box when log is updated.
        /// </summary>
        /// <param name="p_oSender">Object that called this event.</param>
        /// <param name="p_oEventArgs">Event arguments from previous object.</param>
        private void draveDorGpsLogger_TextChanged(object p_oSender, EventArgs p_oEventArgs)
        {
            // BeginInvoke queues the update onto this form's UI thread and returns at once, so the
            // event can be raised from any thread without touching the text box directly. The
            // logger text is read when the event fired, so each line is queued once.
            string l_sText = draveDorGpsLogger.Instance.Text;
            this.BeginInvoke(new draveDor.Utils.draveDorUtils.MethodInvoker(
                    delegate
                    {
                        // Checked inside the delegate, so a pause clicked before a queued update
                        // runs still routes that update to the buffer.
                        if(this._isListenning)
                        {
                            this.logTextBox.Text += l_sText;
                        }
                        else
                        {
                            // Held until resume so paused text keeps its arrival order.
                            this._pauseTextBuffer += l_sText;
                        }
                    }));
        }

        /// <summary>
        /// Unregisters the logger event when the form is closing.
        /// </summary>
        /// <param name="p_oSender">Object that called this event.</param>
        /// <param name="p_oEventArgs">Event arguments from previous object.</param>
        private void draveDorExtraGpsLoggerForm_Closing(object p_oSender, System.ComponentModel.CancelEventArgs p_oEventArgs)
        {
            // Unregister the event.
            draveDorGpsLogger.Instance.TextChanged -= this.draveDorGpsLogger_TextChanged;
        }

        /// <summary>
        /// Resuumes or pauses GPS Logger recording.
        /// </summary>
        /// <param name="p_oSender">Object that called this event.</param>
        /// <param name="p_oEventArgs">Event arguments from previous object.</param>
        private void PauseResumeButton_Click(object p_oSender, EventArgs p_oEventArgs)
        {
            // Change button text.
            if (this._isListenning)
            {
                // The label names the action the next click will perform, which is the opposite of
                // the current state.
                this.pauseResumeButton.Text = "Resume listenning";
            }
            else
            {
                this.pauseResumeButton.Text = "Pause listenning";
            }

            // Change state.
            this._isListenning = !this._isListenning;

            // If there is no more pause, transfer text.
            if (this._isListenning)
            {
                // Buffered text goes after what is already shown, keeping the log in arrival
                // order.
                this.logTextBox.Text += this._pauseTextBuffer;
                // Cleared so the same text is not appended again on the next resume.
                this._pauseTextBuffer = "";
            }
        }
    }
} // namespace draveDor.UI.Forms
