/*
 * Adds a computer or edits one, covering its name, address, controlling and receiving ports and
 * metadata cache directory. InitPanelControls creates the labels, text boxes and buttons.
 * InitControl styles them and wires the buttons, AddControls puts them in the panel, and
 * SetControlPositions lays them out as five label and text-box rows with Save and Cancel in the
 * bottom corners. Each Show reloads the boxes from the held computer. Save turns the boxes into a
 * new item and adds or updates it in ConfigSettings, depending on the state given at construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Fluid.Controls;

using TouchRC.Classes;
using TouchRC.Logic;
using TouchRC.Themes;
using TouchRC.ListBoxes;
using TouchRC.BarManagers;

namespace TouchRC
{
    public class ComputerConfigPanel: FluidPanelBase
    {
        /// <summary>
        /// The header text comes from the state; a state other than Edit or New leaves it unset.
        /// </summary>
        public ComputerConfigPanel(ComputerConfigState state)
            :base()
        {
            m_State = state;
            switch (state)
            {
                case ComputerConfigState.Edit:
                    HeaderText = "Edit Computer";
                    break;
                case ComputerConfigState.New:
                    HeaderText = "Add Computer";
                    break;
            }
        }

        /// <summary>
        /// Write-only. The value is kept only in Edit state; in New state it is ignored and the
        /// panel keeps its default item, so the boxes start from that item's values.
        /// </summary>
        public ComputerListBoxItem Computer
        {
            set
            {
                if (m_State == ComputerConfigState.Edit)
                {
                    m_Computer = value;
                }
            }
        }

        ComputerConfigState m_State;
        /// <summary>
        /// Starts as a fresh item so RefreshValues has something to read in New state or before
        /// Computer is set; in Edit state its Id is what Save passes to the update.
        /// </summary>
        ComputerListBoxItem m_Computer = new ComputerListBoxItem();

        FluidLabel m_NameLabel;
        FluidLabel m_AddressLabel;
        FluidLabel m_ReceiverPortLabel;
        FluidLabel m_ControllerPortLabel;
        FluidLabel m_CacheDirLabel;

        FluidTextBox m_NameTextBox;
        FluidTextBox m_AddressTextBox;
        FluidTextBox m_ReceiverPortTextBox;
        FluidTextBox m_ControllerPortTextBox;
        FluidTextBox m_CacheDirTextBox;

        FluidButton m_SaveButton;
        FluidButton m_CancelButton;

        /// <summary>
        /// Adds the controls built in InitPanelControls, which must have run first.
        /// </summary>
        public override void AddControls()
        {
            this.Controls.Add(m_AddressLabel);
            this.Controls.Add(m_NameLabel);
            this.Controls.Add(m_ReceiverPortLabel);
            this.Controls.Add(m_ControllerPortLabel);
            this.Controls.Add(m_CacheDirLabel);

            this.Controls.Add(m_AddressTextBox);
            this.Controls.Add(m_NameTextBox);
            this.Controls.Add(m_ReceiverPortTextBox);
            this.Controls.Add(m_ControllerPortTextBox);
            this.Controls.Add(m_CacheDirTextBox);

            this.Controls.Add(m_SaveButton);
            this.Controls.Add(m_CancelButton);
        }

        /// <summary>
        /// Top edge of row number rank, counted from 1: row 1 sits one control height down, and
        /// each later row adds a control height plus a scaled gap of 5. With BaseControlHeight 40
        /// and a scale of 1, rank 3 gives 40 + 2 × 45 = 130. A label and text box of the same rank
        /// get the same value, so each pair lines up.
        /// </summary>
        private int GetYPos(int rank, bool isTextBox)
        {
            int baseSpace = this.ScaleX(5);

            return this.BaseControlHeight + ((rank - 1) * (this.BaseControlHeight + baseSpace));
        }

        public override void SetControlPositions(TouchRC.Classes.ScreenOrientation screenOrientation)
        {
            int controlWidth = ScaleX(100);
            int controlHorzGap = ScaleX(10);
            // Text boxes take the width left after the label column and two gaps, and are placed
            // to start just right of the labels. With ScreenWidth 480 and a scale of 1: width 480
            // - 100 - 20 = 360, x = 480 - 360 - 10 = 110.
            int textboxWidth = ScreenWidth - controlWidth - (2 * controlHorzGap);
            int numberWidth = ScaleX(50);

            m_NameLabel.Bounds = new Rectangle(controlHorzGap, GetYPos(1, false), controlWidth, BaseControlHeight);
            m_AddressLabel.Bounds = new Rectangle(controlHorzGap, GetYPos(2, false), controlWidth, BaseControlHeight);
            m_ControllerPortLabel.Bounds = new Rectangle(controlHorzGap, GetYPos(3, false), controlWidth, BaseControlHeight);
            m_ReceiverPortLabel.Bounds = new Rectangle(controlHorzGap, GetYPos(4, false), controlWidth, BaseControlHeight);
            m_CacheDirLabel.Bounds = new Rectangle(controlHorzGap, GetYPos(5, false), controlWidth, BaseControlHeight);

            m_NameTextBox.Bounds = new Rectangle(ScreenWidth - textboxWidth - controlHorzGap, GetYPos(1, true), textboxWidth, BaseControlHeight);
            m_AddressTextBox.Bounds = new Rectangle(ScreenWidth - textboxWidth - controlHorzGap, GetYPos(2, true), textboxWidth, BaseControlHeight);
            // The port boxes are only numberWidth wide and pinned to the right edge: with
            // ScreenWidth 480 and a scale of 1, x = 480 - 50 - 10 = 420.
            m_ControllerPortTextBox.Bounds = new Rectangle(ScreenWidth - numberWidth - controlHorzGap, GetYPos(3, true), numberWidth, BaseControlHeight);
            m_ReceiverPortTextBox.Bounds = new Rectangle(ScreenWidth - numberWidth - controlHorzGap, GetYPos(4, true), numberWidth, BaseControlHeight);
            m_CacheDirTextBox.Bounds = new Rectangle(ScreenWidth - textboxWidth - controlHorzGap, GetYPos(5, true), textboxWidth, BaseControlHeight);

            //Bottom Bar
            m_SaveButton.Bounds = new Rectangle(0, ScreenHeight - ButtonDimensions, ButtonDimensions, ButtonDimensions);
            // Cancel mirrors Save in the bottom-right corner; both are ButtonDimensions squares.
            m_CancelButton.Bounds = new Rectangle(ScreenWidth - ButtonDimensions, ScreenHeight - ButtonDimensions, ButtonDimensions, ButtonDimensions);

            //Anchor
            m_CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_SaveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        }

        /// <summary>
        /// Only creates the controls. InitControl, AddControls, SetControlPositions and
        /// RefreshValues all use these fields, so this must run before any of them.
        /// </summary>
        public override void InitPanelControls()
        {
            m_NameLabel = new FluidLabel();
            m_AddressLabel = new FluidLabel();
            m_ControllerPortLabel = new FluidLabel();
            m_ReceiverPortLabel = new FluidLabel();
            m_CacheDirLabel = new FluidLabel();

            m_NameTextBox = new FluidTextBox(string.Empty, 0, 0, 0, 0);
            m_AddressTextBox = new FluidTextBox(string.Empty, 0, 0, 0, 0);
            m_ControllerPortTextBox = new FluidTextBox(string.Empty, 0, 0, 0, 0);
            m_ReceiverPortTextBox = new FluidTextBox(string.Empty, 0, 0, 0, 0);
            m_CacheDirTextBox = new FluidTextBox(string.Empty, 0, 0, 0, 0);

            m_SaveButton = new FluidButton();
            m_CancelButton = new FluidButton();
        }

        /// <summary>
        /// Copies the held computer into the boxes, with ports as decimal text. A null
        /// MetadataCacheDir shows as an empty box, and saving an empty box leaves the new item's
        /// cache directory unset, because DirectoryInfo throws on an empty path.
        /// </summary>
        public override void RefreshValues()
        {
            m_ReceiverPortTextBox.Text = m_Computer.ListeningPort.ToString();
            m_NameTextBox.Text = m_Computer.Name;
            m_AddressTextBox.Text = m_Computer.DnsAddress;
            m_ControllerPortTextBox.Text = m_Computer.RemotePort.ToString();
            m_CacheDirTextBox.Text = m_Computer.MetadataCacheDir == null ? 
                string.Empty : m_Computer.MetadataCacheDir.FullName;
        }

        /// <summary>
        /// Returns an empty list, so this panel offers no bar options.
        /// </summary>
        public override List<BarOption> GetBarOptions()
        {
            return new List<BarOption>();
        }

        /// <summary>
        /// A back request leaves the panel open; here only Save and Cancel close it.
        /// </summary>
        public override void Back()
        {
            //Do nothing
        }

        protected override void InitControl()
        {
            // These flags are set before base.InitControl runs, so it already sees them: no menu
            // button and no remote-control or now-playing gestures on this panel.
            ShowMenuButton = false;
            EnableRemoteControlGesture = false;
            EnableNowPlayingGesture = false;
            base.InitControl();

            Font font = Theme.CurrentTheme.StandardFont;

            //Labels
            m_NameLabel.LineAlignment = StringAlignment.Near;
            m_NameLabel.Font = font;
            m_NameLabel.Text = "Name: ";
            m_NameLabel.ForeColor = Color.White;

            m_AddressLabel.LineAlignment = StringAlignment.Near;
            m_AddressLabel.Font = font;
            m_AddressLabel.Text = "Address: ";
            m_AddressLabel.ForeColor = Color.White;

            m_ControllerPortLabel.LineAlignment = StringAlignment.Near;
            m_ControllerPortLabel.Font = font;
            m_ControllerPortLabel.Text = "Controlling Port: ";
            m_ControllerPortLabel.ForeColor = Color.White;

            m_CacheDirLabel.LineAlignment = StringAlignment.Near;
            m_CacheDirLabel.Font = font;
            m_CacheDirLabel.Text = "Cache Directory: ";
            m_CacheDirLabel.ForeColor = Color.White;

            m_ReceiverPortLabel.LineAlignment = StringAlignment.Near;
            m_ReceiverPortLabel.Font = font;
            m_ReceiverPortLabel.Text = "Receiving Port: ";
            m_ReceiverPortLabel.ForeColor = Color.White;

            //TextBoxes

            m_ReceiverPortTextBox.LineAlignment = StringAlignment.Far;
            m_ReceiverPortTextBox.Font = font;
            
            m_NameTextBox.LineAlignment = StringAlignment.Far;
            m_NameTextBox.Font = font;

            m_AddressTextBox.LineAlignment = StringAlignment.Far;
            m_AddressTextBox.Font = font;

            m_ControllerPortTextBox.LineAlignment = StringAlignment.Far;
            m_ControllerPortTextBox.Font = font;

            m_CacheDirTextBox.LineAlignment = StringAlignment.Far;
            m_CacheDirTextBox.Font = font;

            //Buttons
            m_SaveButton.BackColor = Color.Empty;
            m_SaveButton.Shape = ButtonShape.Circle;
            m_SaveButton.Image = ImageFactory.GetBitmap(ImageTypes.Tick);
            m_SaveButton.Click += new EventHandler(m_SaveButton_Click);

            m_CancelButton.BackColor = Color.Empty;
            m_CancelButton.Shape = ButtonShape.Circle;
            m_CancelButton.Image = ImageFactory.GetBitmap(ImageTypes.Cross);
            m_CancelButton.Click += new EventHandler(m_CancelButton_Click);

            //Anchor
            m_CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_SaveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        }

        void m_CancelButton_Click(object sender, EventArgs e)
        {
            GoBackToComputerSelectionScreen();
        }

        /// <summary>
        /// Builds a fresh item from the boxes rather than changing m_Computer, so a save that stops
        /// on bad port text leaves the held computer untouched.
        /// </summary>
        void m_SaveButton_Click(object sender, EventArgs e)
        {
            ComputerListBoxItem item = new ComputerListBoxItem();
            item.DnsAddress = m_AddressTextBox.Text;
            item.Name = m_NameTextBox.Text;
            // Empty, non-numeric or out-of-range port text stops the save with a message and keeps
            // the panel open.
            int listeningPort, remotePort;
            if (!Int32.TryParse(m_ReceiverPortTextBox.Text, out listeningPort) || !Int32.TryParse(m_ControllerPortTextBox.Text, out remotePort))
            {
                MessageDialog.Show("The ports must be whole numbers.", "Ok");
                return;
            }
            item.ListeningPort = listeningPort;
            item.RemotePort = remotePort;
            
            try
            {
                // An empty or invalid path makes DirectoryInfo throw. The exception is swallowed
                // and the item keeps its default cache directory, so the save still goes through.
                item.MetadataCacheDir = new System.IO.DirectoryInfo(m_CacheDirTextBox.Text);
            }
            catch
            {
                //do nothing
            }

            // New adds the item as another computer. Edit copies the held computer's Id so the
            // update can match that existing entry.
            if (m_State == ComputerConfigState.New)
            {
                ConfigSettings.AddComputerConfigs(item);
            }
            else if (m_State == ComputerConfigState.Edit)
            {
                item.Id = m_Computer.Id;
                ConfigSettings.UpdateComputerConfigs(item);
            }

            GoBackToComputerSelectionScreen();
        }

        /// <summary>
        /// The selection panel's list is refreshed before this panel closes, so a saved change
        /// shows when it comes back into view; Cancel also goes through here.
        /// </summary>
        void GoBackToComputerSelectionScreen()
        {
            ComputerSelectionPanel.Instance.RefreshValues();
            Close(ShowTransition.Fade);
        }

        /// <summary>
        /// Values are reloaded on every Show, after base.Show, so edits left unsaved from an
        /// earlier visit are replaced by the held computer's values.
        /// </summary>
        public override void Show(ShowTransition transition)
        {
            base.Show(transition);

            RefreshValues();
        }
    }
}
