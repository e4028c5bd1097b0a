/*
 * Shows one letter in large white text in a small square black panel centred on the screen, then
 * closes the panel one second later. InitControl adds the label and sizes everything once through
 * SetSizes. ShowLabelWithLetter shows the panel modally, sets the text and starts a one-shot
 * timer. The timer's tick disposes that timer and closes the panel.
 */
using System;
using System.Text;using System.Windows.Forms;
using System.Drawing;
using Fluid.Controls;
using Fluid.Classes;
using TouchRC.Logic;
using TouchRC.Themes;

namespace TouchRC.Custom_Controls
{
    public class AlphabetSplashPanel : FluidPanel
    {
        FluidLabel m_Label;
        System.Windows.Forms.Timer m_Timer;

        protected override void InitControl()
        {
            base.InitControl();
            EnableDoubleBuffer = true;
            this.BackColor = System.Drawing.Color.Black;
            m_Label = new FluidLabel();
            m_Label.Visible = true;
            m_Label.ForeColor = System.Drawing.Color.White;
            m_Label.Alignment = StringAlignment.Center;
            m_Label.LineAlignment = StringAlignment.Center;
            this.Controls.Add(m_Label);
            SetSizes();
        }

        /// <summary>
        /// Example with ButtonDimensions 60: the panel is 80x80, and the label is 60x60, inset 10
        /// pixels on each side. The font keeps the theme header font's name and style but always
        /// uses 30 points.
        /// </summary>
        private void SetSizes()
        {
            int border = 10;
            int panelDimension = AppSettings.ButtonDimensions + 2 * border;
            int left = (AppSettings.ScreenResolution.Width - panelDimension) / 2;
            int top = (AppSettings.ScreenResolution.Height - panelDimension) / 2;
            this.Bounds = new System.Drawing.Rectangle(left, top, panelDimension, panelDimension);
            m_Label.Bounds = new System.Drawing.Rectangle(border, border, AppSettings.ButtonDimensions, AppSettings.ButtonDimensions);
            Font headerFont = Theme.CurrentTheme.HeaderFont;
            m_Label.Font = new System.Drawing.Font(headerFont.Name, 30F, headerFont.Style);
        }


        public void ShowLabelWithLetter(string letter)
        {
            this.ShowModal(ShowTransition.HardSet);
            m_Label.Text = letter;

            // Each call makes its own timer; the tick disposes the timer that raised it before
            // closing, so each fires only once.
            m_Timer = new System.Windows.Forms.Timer();
            m_Timer.Interval = 1000;
            m_Timer.Tick += new EventHandler(timer_Tick);
            m_Timer.Enabled = true;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Dispose();
            this.Close();
        }
    }
}
