namespace MediaBaseMobile.UI
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Fluid;
    using Fluid.Controls;
    using MediaBase.BusinessObjects;

	/// <summary>
	/// Summary description for Search.
	/// </summary>
	public class SearchPanel : FluidPanel
	{
		private FluidTextBox textBox;
		public event EventHandler Continue;
		private FluidButton okBtn = new FluidButton();
		
		//This method initializes the control.
        protected override void InitControl()
		{
			base.InitControl();

			//Set the bounds for this custom control.
			Bounds = new Rectangle(0, 0, 240, 120);

			//Set the back color for this control.
			BackColor = Color.LightSteelBlue;
			GradientFill = true; 
			GradientFillOffset = 30; 

			//Set the fore color for this control.
			ForeColor = Color.White;

			//Create the caption label for this control.
			FluidLabel captionLabel = new FluidLabel("Search", 0, 0, 240, 25);

			//enable shadow color and set the ForeColor and ShadowColor.
			captionLabel.ShadowColor = Color.Black;
			captionLabel.ForeColor = Color.White;
			captionLabel.Alignment = StringAlignment.Center; 
			captionLabel.LineAlignment = StringAlignment.Center; 				
			captionLabel.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
			captionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			//Add the Label to the this
			Controls.Add(captionLabel);

			string message = "Search Title:";

			//Create the message Label for this control.
			FluidLabel messageLabel = new FluidLabel(message, 3, 25, 234, 24);

			//Set the fore color and font for this FluidLabel
			messageLabel.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
			messageLabel.Alignment = StringAlignment.Near;
			messageLabel.LineAlignment = StringAlignment.Near; 
			// Zero clears every StringFormatFlags value, so the prompt uses default wrapping.
			messageLabel.Format.FormatFlags = 0; 
			messageLabel.ForeColor = Color.Black;
			messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			//Add the messageLabel to this panel's Controls.
			Controls.Add(messageLabel);

			//Create the search box for this panel.
			FluidTextBox searchBox = new FluidTextBox("", 3, 50, 234, 24);

			//Set the Font for the search box.
			searchBox.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
			searchBox.Alignment = StringAlignment.Near;
			searchBox.LineAlignment = StringAlignment.Near; 
			searchBox.ForeColor = Color.Black;
			searchBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			//Add the event handler for the TextChanged event of the search box.
			searchBox.TextChanged += new EventHandler(searchBox_TextChanged);
			searchBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(searchBox_KeyPress);

		// Kept in a field because the focus and filter handlers read it after InitControl returns.
		this.textBox = searchBox;


			//Add the field to this panel's Controls.
			Controls.Add(searchBox);

			//Create the okButton for this control.
			FluidButton okButton = new FluidButton("Close", 3, 78, 234, 32);
			this.okBtn = okButton; 
			//Set the background color for the okButton.
			okButton.BackColor = Color.LightSlateGray;

			//Add the event handler for the Click event of the okButton.
			okButton.Click += new EventHandler(okBtn_Click);

			//Set the fore color for the okButton.
			okButton.ForeColor = Color.White;
			// Anchored to the bottom so the button stays below the search box when the height
			// changes; OnSizeChanged handles the horizontal centering.
			okButton.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			//Add the okButton to this Control.
			Controls.Add(okButton);

			//Add the event handler for the AnimationCompleted event.
			AnimationCompleted += new EventHandler(SearchPanel_AnimationCompleted);
		}

	//KeyPress event handler for searchBox
		private void searchBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
 // Enter (character 13) closes the panel just like the Close button. Each edit has already been
 // passed to the filter, so no further filter call is needed here.
 if ((e.KeyChar) == (char)13) 
 { 
					Close();
 } 
		}

		//Animation completed event handler. Set the focus 
		//to the search box as soon as the this is completely loaded.
		private void SearchPanel_AnimationCompleted(object sender, EventArgs e)
		{
			textBox.Focus();
		}

		//Text changed event handler for the search box.
		private void searchBox_TextChanged(object sender, EventArgs e)
		{
			// Runs on every change, including deletions. Clearing the box passes an empty string
			// to the filter.
			ListBuilder.Instance.Filter( textBox.Text );
		}

		//Click event handler for okBtn
		private void okBtn_Click(object sender, EventArgs e)
		{
			Close();
		}

		//we have to override OnSizeChanged to layout this control.
		protected override void OnSizeChanged(Size oldSize, Size newSize)
		{
			base.OnSizeChanged(oldSize, newSize);

			// Centers the button. With a width of 240 and the 234-wide button, Left = (240 - 234)
			// / 2 = 3.
			okBtn.Left = (Width - okBtn.Width)/2;
		}
	}
}
