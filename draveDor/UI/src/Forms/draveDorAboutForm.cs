/*
 * Builds a maximized form whose label fills it with the program title, a blank line and the loaded
 * language's about text; its one menu item, labelled from the same language, closes the form. Each
 * new form becomes the static Instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using draveDor.Classes;
using draveDor.Properties;

namespace draveDor.UI.Forms
{
	/// <summary>
	/// Form that shows the title, version and about text.
	/// </summary>
	public class draveDorAboutForm : Form
	{
		private MainMenu mainMenu1;
		private MenuItem closeButton;
		private Label aboutLabel;

		public static draveDorAboutForm Instance { get; private set; }

		public draveDorAboutForm()
		{
			// Instance is not cleared on close, so it can refer to a closed form.
			draveDorAboutForm.Instance = this;
			this.InitializeComponent();
			this.Text = draveDorProperties.DRAVEDOR_TITLE;
			// Texts are read once here, so loading another language later leaves an open form
			// unchanged.
			this.aboutLabel.Text = draveDorProperties.DRAVEDOR_TITLE + "\r\n\r\n" + draveDorLanguage.Instance.AboutField;
			this.closeButton.Text = draveDorLanguage.Instance.CloseLabel;
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new MainMenu();
			this.closeButton = new MenuItem();
			this.aboutLabel = new Label();
			this.SuspendLayout();
			this.mainMenu1.MenuItems.Add(this.closeButton);
			this.closeButton.Click += new EventHandler(this.closeButton_Click);
			this.aboutLabel.Dock = DockStyle.Fill;
			this.aboutLabel.Font = new Font("Tahoma", 12F, FontStyle.Regular);
			this.aboutLabel.TextAlign = ContentAlignment.MiddleCenter;
			this.ClientSize = new Size(240, 294);
			this.Controls.Add(this.aboutLabel);
			this.Location = new Point(0, 0);
			this.Menu = this.mainMenu1;
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		private void closeButton_Click(object p_oSender, EventArgs p_oEventArgs)
		{
			this.Close();
		}
	}
}
