/*
 * Builds a maximized form that lists the language files the optimizer finds, by the name in each
 * file's XML, and loads the chosen file into the shared language. A list of file paths runs
 * parallel to the list box items, so a selected index picks its file. The first language is
 * preselected when there is any, and after a load the button and menu labels are set again from
 * the new language. Each new form becomes the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using draveDor.Classes;
using draveDor.Properties;
using draveDor.Utils;

namespace draveDor.UI.Forms
{
	/// <summary>
	/// Form that lists the languages found and loads the chosen one.
	/// </summary>
	public class draveDorSettingsForm : Form
	{
		private MainMenu mainMenu1;
		private MenuItem backButton;
		private ListBox languagesListBox;
		private Button loadLanguageButton;

		/// <summary>
		/// Language files in the same order as the list box items.
		/// </summary>
		private List<string> _languageFiles = new List<string>();

		public static draveDorSettingsForm Instance { get; private set; }

		public draveDorSettingsForm()
		{
			draveDorSettingsForm.Instance = this;
			this.InitializeComponent();
			this.Text = draveDorProperties.DRAVEDOR_TITLE;

			// Files with no name or another version are left out, as the maps form does.
			foreach (string l_sFile in draveDorOptimizer.Instance.LanguagesInFileSystem)
			{
				// A null name skips the file; a name and its path are always added together,
				// keeping list box index i matched to _languageFiles[i].
				string l_sLanguageName = draveDorLanguage.GetNameFromXml(l_sFile);
				if (l_sLanguageName != null)
				{
					this.languagesListBox.Items.Add(l_sLanguageName);
					this._languageFiles.Add(l_sFile);
				}
			}
			// With no languages nothing is selected, and the load button then does nothing.
			if (this.languagesListBox.Items.Count > 0)
			{
				this.languagesListBox.SelectedIndex = 0;
			}
			this.SetLabels();
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new MainMenu();
			this.backButton = new MenuItem();
			this.languagesListBox = new ListBox();
			this.loadLanguageButton = new Button();
			this.SuspendLayout();
			this.mainMenu1.MenuItems.Add(this.backButton);
			this.backButton.Click += new EventHandler(this.backButton_Click);
			this.languagesListBox.Dock = DockStyle.Fill;
			this.languagesListBox.Font = new Font("Tahoma", 16F, FontStyle.Regular);
			this.loadLanguageButton.Dock = DockStyle.Bottom;
			this.loadLanguageButton.Font = new Font("Tahoma", 12F, FontStyle.Bold);
			this.loadLanguageButton.Height = 50;
			this.loadLanguageButton.Click += new EventHandler(this.loadLanguageButton_Click);
			this.ClientSize = new Size(240, 294);
			this.Controls.Add(this.languagesListBox);
			this.Controls.Add(this.loadLanguageButton);
			this.Location = new Point(0, 0);
			this.Menu = this.mainMenu1;
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Labels in the language loaded.
		/// </summary>
		private void SetLabels()
		{
			this.loadLanguageButton.Text = draveDorLanguage.Instance.LoadLanguageLabel;
			this.backButton.Text = draveDorLanguage.Instance.BackLabel;
		}

		private void loadLanguageButton_Click(object p_oSender, EventArgs p_oEventArgs)
		{
			// SelectedIndex is -1 when nothing is selected, which would be out of range for
			// _languageFiles.
			if (this.languagesListBox.SelectedIndex >= 0)
			{
				draveDorLanguage.Instance.LoadLanguage(this._languageFiles[this.languagesListBox.SelectedIndex]);
				// Only this form's labels are refreshed here.
				this.SetLabels();
			}
		}

		private void backButton_Click(object p_oSender, EventArgs p_oEventArgs)
		{
			this.Close();
		}
	}
}
