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
	/// Representing form that shows map list.
	/// </summary>
	public class draveDorMapsForm : Form
	{
		/// <summary>
		/// Designer components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Load map button.
		/// </summary>
		private Button loadMapButton;

		/// <summary>
		/// List of map names.
		/// </summary>
		private ListBox mapsListBox;

		/// <summary>
		/// Map files in the same order as the list box items.
		/// </summary>
		private List<string> _mapFiles = new List<string>();

		/// <summary>
		/// Instance.
		/// </summary>
		public static draveDorMapsForm Instance { get; private set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public draveDorMapsForm()
        {
			// Setting instance.
			draveDorMapsForm.Instance = this;

			// Initialize components.
			this.InitializeComponent();

			// Setting layout.
			this.Text = draveDorProperties.DRAVEDOR_TITLE;

			// Copying maps from draveDorOptimizer to ListBox.
			this.SuspendLayout();
			string l_sMapName;
			
			// For each file in file system create it's map.
			foreach (string l_sFile in draveDorOptimizer.Instance.MapsInFileSystem)
			{
				// A null name marks a file that could not be read; it is skipped and gets no entry
				// in either list.
				l_sMapName = draveDorMap.GetNameFromXml(l_sFile);
				// Just ignore errors.
				if (l_sMapName != null)
				{
					// These two adds stay together so list box index i always matches
					// _mapFiles[i].
					this.mapsListBox.Items.Add(l_sMapName);
					this._mapFiles.Add(l_sFile);
				}
			}
			// Set rezise events.
			this.Resize += new EventHandler(this.draveDorMapsForm_Resize);
			// Replaces the designer's fixed label with the text for the current language.
			this.loadMapButton.Text = draveDorLanguage.Instance.LoadMapLabel;
			this.ResumeLayout();

			// Make first one active.
			if (this.mapsListBox.Items.Count > 0)
			{
				// With no maps the selection stays at -1, and a load click then shows the error
				// message.
				this.mapsListBox.SelectedIndex = 0;
			}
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
			this.loadMapButton = new Button();
			this.mapsListBox = new ListBox();
			this.SuspendLayout();
			// 
			// loadMapButton
			// 
			this.loadMapButton.Font = new Font("Tahoma", 12F, FontStyle.Bold);
			this.loadMapButton.Location = new Point(3, 267);
			this.loadMapButton.Name = "loadMapButton";
			this.loadMapButton.Size = new Size(113, 50);
			this.loadMapButton.TabIndex = 3;
			this.loadMapButton.Text = "Load map";
			this.loadMapButton.Click += new EventHandler(this.loadMapButton_Click);
			// 
			// mapsListBox
			// 
			this.mapsListBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this.mapsListBox.Font = new Font("Tahoma", 16F, FontStyle.Regular);
			this.mapsListBox.Location = new Point(0, 0);
			this.mapsListBox.Name = "mapsListBox";
			this.mapsListBox.Size = new Size(240, 262);
			this.mapsListBox.TabIndex = 4;
			// 
			// draveDorMapsForm
			// 
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.ClientSize = new Size(240, 320);
			this.Controls.Add(this.mapsListBox);
			this.Controls.Add(this.loadMapButton);
			this.Location = new Point(0, 0);
			this.Name = "draveDorMapsForm";
			this.Text = "draveDorMapsForm";
			this.WindowState = FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Resizes form.
		/// </summary>
		/// <param name="p_oSender">Sender.</param>
		/// <param name="p_oEventArgs">Event Arguments from Sender.</param>
		private void draveDorMapsForm_Resize(object p_oSender, EventArgs p_oEventArgs)
		{
			this.SuspendLayout();
			
			// Change width.
			this.mapsListBox.Width = this.Width;
			// Divides before multiplying, so with a height of 321: 321 / 8 = 40, times 7 = 280.
			this.mapsListBox.Height = this.Height / 8 * 7;
			this.loadMapButton.Top = this.mapsListBox.Height;
			this.loadMapButton.Left = 0;
			// The button takes the remainder, 41 in that case, so the two controls always fill the
			// full height.
			this.loadMapButton.Height = this.Height - this.mapsListBox.Height;
			this.loadMapButton.Width = this.Width;
			
			this.ResumeLayout();
			this.Invalidate();
		}
		
		/// <summary>
		/// Load selected map.
		/// </summary>
		/// <param name="p_oSender">Sender.</param>
		/// <param name="p_oEventArgs">Event Arguments from Sender.</param>
		private void loadMapButton_Click(object p_oSender, EventArgs p_oEventArgs)
		{
			// If there is some map selected, load it and go to main form.
			if (this.mapsListBox.SelectedIndex >= 0)
			{
				// disable form
				this.Enabled = false;
				// Map loading runs synchronously on the UI thread, so the form is disabled and a
				// wait cursor is shown until it returns.
				Cursor.Current = Cursors.WaitCursor;
				// Load map.
				draveDorMap.Instance.LoadMap(this._mapFiles[this.mapsListBox.SelectedIndex]);
				// Load image grid because map neds cell size and it calculates it depending on data.
				new draveDorMapImageGrid();
				new draveDorCursor();
				// Enable form.
				Cursor.Current = Cursors.Default;
				this.Enabled = true;
				// Close form.
				this.Close();
			}
			// Else show error and ignore.
			else
			{
			    // The form closes after the message whether or not a map was loaded.
			    MessageBox.Show(draveDorLanguage.Instance.ErrorNoMapSelectedField);
				this.Close();
			}
		}
	}
} // namespace draveDor.UI.Forms
