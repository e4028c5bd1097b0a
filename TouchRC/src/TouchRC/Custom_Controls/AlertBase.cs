/*
 * Builds a modal message box centred on the screen, with its layout worked out in unscaled pixels
 * from AppSettings and then scaled with ScaleX and ScaleY. The button text comes from ButtonText,
 * which subclasses may override. A tap on the button fades the box closed.
 */
using System;
using System.Drawing;
using Fluid.Controls;
using TouchRC.Logic;
using TouchRC.Themes;

namespace TouchRC.Custom_Controls
{
    /// <summary>
    /// A modal box in the middle of the screen with a wrapped message and one button, named by
    /// ButtonText, that closes it. The message may change while the box is shown.
    /// </summary>
    public class AlertBase : FluidPanel
    {
        private FluidLabel m_Label;
        private FluidButton m_Button;

        protected virtual string ButtonText
        {
            get { return "Ok"; }
        }

        public string Message
        {
            get { return m_Label.Text; }
            set { m_Label.Text = value; }
        }

        protected override void InitControl()
        {
            base.InitControl();
            BackColor = Color.Black;
            ForeColor = Color.White;

            // For example, a 240 by 320 resolution gives a 220 by 160 box at x 10, y 80.
            int border = 10;
            int width = AppSettings.ScreenResolution.Width - 2 * border;
            int height = AppSettings.ScreenResolution.Height / 2;
            Bounds = new Rectangle(ScaleX(border), ScaleY((AppSettings.ScreenResolution.Height - height) / 2), ScaleX(width), ScaleY(height));

            // The label fills the box, less the borders and the button row below it.
            m_Label = new FluidLabel(string.Empty, ScaleX(border), ScaleY(border), ScaleX(width - 2 * border),
                ScaleY(height - 3 * border - AppSettings.BaseControlHeight));
            // Clearing every flag lets the message wrap over several lines.
            m_Label.Format.FormatFlags = 0;
            m_Label.Font = Theme.CurrentTheme.StandardFont;
            // The button is twice ButtonDimensions wide, centred horizontally, and sits one border
            // above the bottom.
            m_Button = new FluidButton(ButtonText, ScaleX((width - 2 * AppSettings.ButtonDimensions) / 2),
                ScaleY(height - border - AppSettings.BaseControlHeight), ScaleX(2 * AppSettings.ButtonDimensions), ScaleY(AppSettings.BaseControlHeight));
            m_Button.Click += new EventHandler(button_Click);
            Controls.Add(m_Label);
            Controls.Add(m_Button);
        }

        private void button_Click(object sender, EventArgs e)
        {
            Close(ShowTransition.Fade);
        }
    }
}
