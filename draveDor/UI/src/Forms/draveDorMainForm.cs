/*
 * Shows a loading screen and then hands control to the main menu form. The constructor builds a
 * background, a centered logo, a progress bar and a text label, placing each from ClientSize, and
 * the Resize handler repeats the same placement rules so the layout follows the window. The first
 * GotFocus starts a worker thread, which waits and then runs LoadProperties on the UI thread
 * through Invoke. If loading succeeds, a draveDorMainMenuForm is created and shown; otherwise this
 * form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using draveDor.Utils;
using draveDor.Classes;
using draveDor.Properties;
using AlphaMobileControls;
using draveDor.UI.Components;

namespace draveDor.UI.Forms
{
	public partial class draveDorMainForm : AlphaForm
	{
		private AlphaPictureBox backgroundPictureBox;
		private AlphaPictureBox logoPictureBox;
		private draveDorAlphaProgressBar progressBar;
		private AlphaLabel loadingLabel;
		
		/// <summary>
		/// Picks the entry of the left-position arrays that Resize uses for the label; the
		/// constructor always uses entry 0.
		/// </summary>
		private int loadinglabelIndex;
		
		private bool propertiesLoaded;

		/// <summary>
		/// Static, so it holds only the thread started by the most recent form instance.
		/// </summary>
		private static Thread loadingInfoUpdateThread;

		private event EventHandler loadingInfoUpdateEventHandler;

		/// <summary>
		/// Assigned in the constructor, so it refers to the last draveDorMainForm that was created.
		/// </summary>
		public static draveDorMainForm Instance {
			get; private set;
		}
		
		public draveDorMainForm ()
		{
			Instance = this;
			
			InitializeComponent();
			
			this.SuspendLayout();
			
			backgroundPictureBox = new AlphaPictureBox ();
			
			backgroundPictureBox.Location = new Point (0, 0);
			backgroundPictureBox.Size = this.ClientSize;
			backgroundPictureBox.Image = AlphaImage.CreateFromFile (draveDorUtils.ApplicationDirectory + @"\Images\loadingBackground.png");
			
			logoPictureBox = new AlphaPictureBox ();
			logoPictureBox.Image = AlphaImage.CreateFromFile (draveDorUtils.ApplicationDirectory + @"\Images\draveDorLogo.png");
			logoPictureBox.Size = new Size (draveDorMainFormProperties.DRAVEDOR_LOGO_WIDTH, draveDorMainFormProperties.DRAVEDOR_LOGO_HEIGHT);
			// Centered horizontally, and placed a tenth of the way down: with a 480x640 client and
			// a 200-pixel logo, the position is (140, 64).
			logoPictureBox.Location = new Point ((this.ClientSize.Width - logoPictureBox.Width) / 2, this.ClientSize.Height / 10);
			
			progressBar = new draveDorAlphaProgressBar (draveDorUtils.ApplicationDirectory + @"\Images\progressBarBackground.png" , draveDorUtils.ApplicationDirectory + @"\Images\progressBarForeground.png");
			// Integer division runs before the multiplication, so a 645-pixel height gives
			// 645/10*8 = 64*8 = 512, not 516.
			progressBar.Location = new Point ((this.ClientSize.Width - draveDorMainFormProperties.DRAVEDOR_PROGRESS_BAR_WIDTH) / 2, this.ClientSize.Height / 10 * 8);
			progressBar.Size = new Size (draveDorMainFormProperties.DRAVEDOR_PROGRESS_BAR_WIDTH, draveDorMainFormProperties.DRAVEDOR_PROGRESS_BAR_HEIGHT);
			progressBar.Value = 5;
			
			loadingLabel = new AlphaLabel ();
			loadingLabel.Width = this.ClientSize.Width;
			
			// A client wider than it is tall counts as landscape and takes its X from the wide
			// array; equal sides take the other array.
			if (this.ClientSize.Width > this.ClientSize.Height) {
				loadingLabel.Location = new Point (draveDorMainFormProperties.DRAVEDOR_LOADING_LABEL_LEFT_WIDE_POSITIONS[0], this.ClientSize.Height / 10 * 6);
			}
			
			else {
				loadingLabel.Location = new Point (draveDorMainFormProperties.DRAVEDOR_LOADING_LABEL_LEFT_POSITIONS[0], this.ClientSize.Height / 10 * 6);
			}
			
			loadingLabel.ForeColor = Color.White;
			loadingLabel.Text = draveDorLanguage.Instance.LoadingLabel;
			
			this.Controls.Add (logoPictureBox);
			this.Controls.Add (progressBar);
			this.Controls.Add (loadingLabel);
			this.Controls.Add (backgroundPictureBox);
			
			this.ResumeLayout (false);
			
			this.Resize += new EventHandler (draveDorMainForm_Resize);
			this.GotFocus += new EventHandler (draveDorMainForm_GotFocus);
			
			progressBar.Visible = false;
			
			progressBar.Value = 10;
		}
		
		private void draveDorMainForm_GotFocus (object p_oSender, EventArgs p_oEventArgs)
		{
			// Loading runs once: focus coming back later starts no second load.
			this.GotFocus -= new EventHandler (draveDorMainForm_GotFocus);
			// The wait and the load start only once the form has focus, so the splash is already
			// on screen when loading begins.
			loadingInfoUpdateThread = new Thread (LoadingInfoUpdateThreadLoop);
			loadingInfoUpdateThread.Start ();
		}
		
		/// <summary>
		/// Keep these positions the same as the constructor's, or the layout will change after the
		/// first resize.
		/// </summary>
		private void draveDorMainForm_Resize (object p_oSender, EventArgs p_oEventArgs)
		{
			backgroundPictureBox.Location = new Point (0, 0);
			backgroundPictureBox.Size = this.ClientSize;
			logoPictureBox.Location = new Point ((this.ClientSize.Width - logoPictureBox.Width) / 2, this.ClientSize.Height / 10);
			progressBar.Location = new Point ((this.ClientSize.Width - draveDorMainFormProperties.DRAVEDOR_PROGRESS_BAR_WIDTH) / 2, this.ClientSize.Height / 10 * 8);
			
			if (this.ClientSize.Width > this.ClientSize.Height) {
				loadingLabel.Location = new Point (draveDorMainFormProperties.DRAVEDOR_LOADING_LABEL_LEFT_WIDE_POSITIONS[loadinglabelIndex], this.ClientSize.Height / 10 * 6);
			}
			
			else {
				loadingLabel.Location = new Point (draveDorMainFormProperties.DRAVEDOR_LOADING_LABEL_LEFT_POSITIONS[loadinglabelIndex], this.ClientSize.Height / 10 * 6);
			}
		}
		
		private bool LoadProperties ()
		{
			// Stays false if any step throws or the file is missing or of another version, and the
			// caller then closes the form.
			bool lbool_ReturnValue = false;
			
			try {
				progressBar.Value = 15;
				loadingLabel.Text = draveDorLanguage.Instance.LoadingPropertiesXmlField;
				
				try {
					// The new object is not kept, and later lines read draveDorProperties.Instance
					// instead.
					new draveDorProperties (draveDorUtils.ApplicationDirectory + @"\properties.xml");
				}
				catch {
					MessageBox.Show (draveDorLanguage.Instance.ErrorPropertiesFileNotFoundField);
					return false;
				}
				
				// A readable file with a different PropertiesVersion is rejected before any later
				// loading step runs.
				if (draveDorProperties.Instance.PropertiesVersion != draveDorProperties.CURRENT_GPSMEPROPERTIES_VERSION) {
					MessageBox.Show (draveDorLanguage.Instance.ErrorPropertiesVersionNotSupportedField);
					return false;
				}
				
				progressBar.Value = 25;
				new draveDorOptimizer ();
				loadingLabel.Text = draveDorLanguage.Instance.LoadingDraveDorInterfaceField;
				progressBar.Value = 50;
				progressBar.Value = 75;
				progressBar.Value = 100;
				
				lbool_ReturnValue = true;
			}
			catch {
				lbool_ReturnValue = false;
			}
			
			return lbool_ReturnValue;
		}
		
		private void LoadingInfoUpdateThreadLoop ()
		{
			// Keeps the splash on screen for two seconds before loading begins.
			Thread.Sleep (2000);
			// LoadProperties changes controls and shows message boxes, so it runs on the UI
			// thread. Invoke blocks this thread until the delegate returns.
			this.Invoke ((draveDorUtils.MethodInvoker) delegate () {
				if (LoadProperties ()) {
					// The new menu form is reached through its static Instance property, not
					// through the new expression.
					new draveDorMainMenuForm ();
					draveDorMainMenuForm.Instance.Show ();
				}
				
				else {
					Close ();
				}
			
				propertiesLoaded = true;
			});

			Thread.CurrentThread.Abort ();
		}
	}
}
