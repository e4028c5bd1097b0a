/*
 * Shows a small black panel centred on the screen with three pill buttons in a row. Every button
 * closes the panel; the first also closes the PasswordForm singleton, the second hides it, and the
 * third does nothing more. InitControl builds the buttons and ends with SetPositions, which sizes
 * the panel and buttons from AppSettings.ButtonDimensions and the screen resolution. ShowTopBar
 * then shows the panel modally with no transition. SetPositions must run only after the buttons
 * exist, since it sets their bounds.
 */
using System;
using Fluid.Controls;
using Fluid.Classes;
using TouchRC.Logic;
using TouchRC.Themes;
using System.Windows.Forms;
using System.Drawing;

namespace TouchRC.BarManagers
{
    public class TopBarManager : FluidPanel
    {
        FluidButton m_CloseButton, m_MinimiseButton, m_CancelButton;

        protected override void InitControl()
        {
            base.InitControl();

            // Starts hidden until ShowTopBar shows it.
            this.Visible = false;
            this.BackColor = System.Drawing.Color.Black;
            
            this.EnableDoubleBuffer = true;

            m_CloseButton = new FluidButton();
            m_CloseButton.BackColor = Color.Empty;
            m_CloseButton.Shape = ButtonShape.Pill;
            m_CloseButton.Image = ImageFactory.GetBitmap(ImageTypes.Cross);
            m_CloseButton.Click += new EventHandler(closeButton_Click);
            m_CloseButton.Visible = true;

            m_MinimiseButton = new FluidButton();
            m_MinimiseButton.BackColor = Color.Empty;
            m_MinimiseButton.Shape = ButtonShape.Pill;
            m_MinimiseButton.Image = ImageFactory.GetBitmap(ImageTypes.MenuUp);
            m_MinimiseButton.Click += new EventHandler(minimiseButton_Click);
            m_MinimiseButton.Visible = true;

            m_CancelButton = new FluidButton();
            m_CancelButton.BackColor = Color.Empty;
            m_CancelButton.Shape = ButtonShape.Pill;
            m_CancelButton.Image = ImageFactory.GetBitmap(ImageTypes.MenuDown);
            m_CancelButton.Click += new EventHandler(cancelButton_Click);
            m_CancelButton.Visible = true;

            this.Controls.Add(m_CloseButton);
            this.Controls.Add(m_MinimiseButton);
            this.Controls.Add(m_CancelButton);

            SetPositions();
        }

        /// <summary>
        /// Reads AppSettings on every call. Example with ButtonDimensions 60 on a 480x640 screen:
        /// width = 180 + 20 = 200 and height = 10 + 60 = 70, so the panel sits at (140, 285). The
        /// buttons sit at x = 5, 70 and 135, each at y = 5.
        /// </summary>
        public void SetPositions()
        {
            int border = 5;
            int width = (3 * AppSettings.ButtonDimensions) + (4 * border);
            int height = (2 * border) + AppSettings.ButtonDimensions;
            int left = (AppSettings.ScreenResolution.Width - width) / 2;
            int top = (AppSettings.ScreenResolution.Height - height)  / 2;
            this.Bounds = new Rectangle(left, top, width, height);
            int cursor = border;

            m_CloseButton.Bounds = new Rectangle(cursor, border, AppSettings.ButtonDimensions, AppSettings.ButtonDimensions);
            cursor += border + AppSettings.ButtonDimensions;

            m_MinimiseButton.Bounds = new Rectangle(cursor, border, AppSettings.ButtonDimensions, AppSettings.ButtonDimensions);
            cursor += border + AppSettings.ButtonDimensions;

            m_CancelButton.Bounds = new Rectangle(cursor, border, AppSettings.ButtonDimensions, AppSettings.ButtonDimensions);
        }

        /// <summary>
        /// Closes this bar before closing the PasswordForm singleton.
        /// </summary>
        void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
            PasswordForm.Instance.Close();
        }

        /// <summary>
        /// Dismisses only the bar and leaves the password form as it is.
        /// </summary>
        void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Hides the password form instead of closing it.
        /// </summary>
        void minimiseButton_Click(object sender, EventArgs e)
        {
            this.Close();
            PasswordForm.Instance.Hide();
        }

        public void ShowTopBar()
        {
            this.ShowModal(ShowTransition.HardSet);
        }
    }
}
