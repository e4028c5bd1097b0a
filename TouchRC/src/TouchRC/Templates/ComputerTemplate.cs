/*
 * Row template for a list of computers that shows each computer's name, with edit and delete
 * buttons revealed by a Hold3 gesture that toggles EditMode. InitControl fixes the layout: the row
 * is 80% of the screen width and one button plus two borders tall, with both buttons against the
 * right edge. DrawTemplate shows or hides the buttons and resizes the label, and it runs again
 * whenever EditMode actually changes. OnItemUpdate fills the label from the bound
 * ComputerListBoxItem. Edit opens a ComputerConfigPanel for that computer. Delete asks for
 * confirmation, then removes the computer's config and refreshes the ComputerSelectionPanel
 * singleton.
 */
using System;
using System.Text;using Fluid.Controls;
using Fluid.Classes;
using TouchRC.Themes;
using TouchRC.Logic;
using System.Drawing;
using TouchRC.Classes;


namespace TouchRC.Templates
{
    public class ComputerTemplate : TransparentTemplate
    {
        FluidLabel m_ComputerLabel;
        FluidButton m_EditButton, m_DeleteButton;
        bool m_EditMode;
        /// <summary>
        /// Integer division: ButtonDimensions 60 gives a border of 7.
        /// </summary>
        int m_Border = AppSettings.ButtonDimensions / 8;


        /// <summary>
        /// Empty override, so no base Initialize code runs for this template.
        /// </summary>
        protected override void Initialize()
        { }

        protected override void InitControl()
        {
            base.InitControl();
            int height = AppSettings.ButtonDimensions + (2 * m_Border);
            int width = AppSettings.ScreenResolution.Width - (int)(AppSettings.ScreenResolution.Width * 0.2);

            Bounds = new Rectangle(0, 0, width, height);

            // Example with ButtonDimensions 60 on a 480-wide screen: the border is 7, and the row
            // is 384 wide and 74 tall. The label starts at x = 21, the delete button at 384 − 67 =
            // 317 and the edit button at 250. The label's starting width is 384 − 42 = 342.
            int labelxpos = m_Border * 3;
            int deletexpos = width - (m_Border + AppSettings.ButtonDimensions);
            int editxpos = deletexpos - (m_Border + AppSettings.ButtonDimensions);

            m_ComputerLabel = new FluidLabel(string.Empty, labelxpos, m_Border,
                width - (labelxpos * 2), AppSettings.ButtonDimensions);
            m_ComputerLabel.LineAlignment = System.Drawing.StringAlignment.Center;
            m_ComputerLabel.Font = Theme.CurrentTheme.StandardFont;
            m_EditButton = new FluidButton(string.Empty, editxpos, m_Border, AppSettings.ButtonDimensions,
                AppSettings.ButtonDimensions);
            m_EditButton.Shape = ButtonShape.Pill;
            m_EditButton.Image = ImageFactory.GetBitmap(ImageTypes.Cogs);
            m_EditButton.Click += new EventHandler(editButton_Click);
            m_DeleteButton = new FluidButton(string.Empty, deletexpos, m_Border, AppSettings.ButtonDimensions,
                AppSettings.ButtonDimensions);
            m_DeleteButton.Shape = ButtonShape.Pill;
            m_DeleteButton.Image = ImageFactory.GetBitmap(ImageTypes.Cross);
            m_DeleteButton.Click += new EventHandler(deleteButton_Click);

            // set the sizes etc. based on whether in edit mode or not
            DrawTemplate();

            // add the controls
            this.Controls.Add(m_EditButton);
            this.Controls.Add(m_DeleteButton);
            this.Controls.Add(m_ComputerLabel);

            // set anchoring
            m_EditButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            m_DeleteButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            m_ComputerLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        }



        /// <summary>
        /// Hold3 toggles edit mode; every other gesture goes to the base handler.
        /// </summary>
        public override void OnGesture(GestureEventArgs e)
        {
            if (e.Gesture == Fluid.Controls.Gesture.Hold3)
            {
                EditMode = !EditMode;
            }
            else
            {
                base.OnGesture(e);
            }
        }



        public bool EditMode
        {
            get
            {
                return m_EditMode;
            }
            set
            {
                // Acts only on a real change, so setting the same value again does not redraw.
                if (m_EditMode != value)
                {
                    m_EditMode = value;
                    OnEditModeChanged();
                }
            }
        }

        private void OnEditModeChanged()
        {
           
            DrawTemplate();
        }

        /// <summary>
        /// Changes are bracketed by BeginInit and EndInit. The buttons are visible only in edit
        /// mode, and the label's width depends on the mode.
        /// </summary>
        private void DrawTemplate()
        {
            this.BeginInit();
            // set visibility
            m_EditButton.Visible = m_EditMode;
            m_DeleteButton.Visible = m_EditMode;
            
            // set positions and sizes
            int editX, labelWidth, labelX;
            if (m_EditMode)
            {
                // With the example numbers, the label becomes 250 − 7 − 21 = 222 wide and
                // left-aligned.
                editX = m_EditButton.Bounds.X;
                // In edit mode the label ends one border before the edit button.
                labelWidth = editX - m_Border - m_ComputerLabel.Bounds.X;
                m_ComputerLabel.Width = labelWidth;
                m_ComputerLabel.Alignment = StringAlignment.Near;
            }
            else
            {
                // Outside edit mode the label has equal margins on both sides and centred text,
                // for example 384 − 2 × 21 = 342.
                labelX = m_ComputerLabel.Bounds.X;
                labelWidth = this.Bounds.Width - (labelX * 2);
                m_ComputerLabel.Width = labelWidth;
                m_ComputerLabel.Alignment = StringAlignment.Center;
            }
            this.EndInit();
        }

        /// <summary>
        /// A null value or a non-computer value clears the label, so a reused row shows no stale
        /// name.
        /// </summary>
        protected override void OnItemUpdate(object value)
        {
            base.OnItemUpdate(value);
            ComputerListBoxItem computer = value as ComputerListBoxItem;
            if (computer != null)
            {
                m_ComputerLabel.Text = computer.Name;
            }
            else
            {
                m_ComputerLabel.Text = string.Empty;
            }
        }


        /// <summary>
        /// Uses whatever item is bound when clicked; does nothing if that is not a
        /// ComputerListBoxItem.
        /// </summary>
        private void editButton_Click(object sender, EventArgs e)
        {
            ComputerListBoxItem computer = this.Item as ComputerListBoxItem;
            if (computer != null)
            {
                ComputerConfigPanel configPanel = new ComputerConfigPanel(ComputerConfigState.Edit);
                configPanel.Computer = computer;
                configPanel.ShowMaximized(Fluid.Controls.ShowTransition.Slide);
            }
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            ComputerListBoxItem computer = this.Item as ComputerListBoxItem;
            if (computer != null)
            {
                MessageDialog dialog = new MessageDialog();
                dialog.Message = string.Format("Delete '{0}'?", computer.Name);
                dialog.Result += new EventHandler<Fluid.Classes.DialogEventArgs>(dialog_Result);
                dialog.ShowModal(Fluid.Controls.ShowTransition.Slide);
            }
        }

        /// <summary>
        /// Only an OK result deletes. The computer is read again from Item when the dialog answers,
        /// then its config is removed and the selection panel is refreshed.
        /// </summary>
        private void dialog_Result(object sender, Fluid.Classes.DialogEventArgs e)
        {
            if (e.Result == System.Windows.Forms.DialogResult.OK)
            {
                ComputerListBoxItem computer = this.Item as ComputerListBoxItem;
                if (computer != null)
                {
                    ConfigSettings.RemoveComputerConfigs(computer);
                    ComputerSelectionPanel.Instance.RefreshValues();
                }
            }
        }
    }
}
