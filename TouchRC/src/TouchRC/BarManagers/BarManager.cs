/*
 * Builds a horizontal bar of flat image buttons: a close button at the left margin, followed by
 * one button per option, spaced evenly across the screen width. The bar starts hidden and is sized
 * to the screen width and the button height plus 10. ShowOptionsBar slides it in from the top as a
 * modal, and HideOptionsBar slides it out. m_IsVisible makes repeated calls to either method do
 * nothing. The close button hides the bar and then shows the top bar of a newly created
 * TopBarManager.
 */
using System;
using System.Collections.Generic;
using Fluid.Controls;
using TouchRC.Logic;
using Fluid;
using System.Drawing;
using Fluid.Themes.Core.EventArgs;

namespace TouchRC.BarManagers
{
    public class BarManager : FluidPanel
    {
        public BarManager(List<BarOption> options)
        {
            // At most five options are accepted, so the row holds at most six buttons counting the
            // close button.
            if (options.Count > 5) throw new Exception("Too many options, I can't handle that many!!");

            float screenWidth = AppSettings.ScreenResolution.Width;
            // The screen width is divided by the horizontal scale factor, giving the span the
            // buttons are spread across.
            int width = (int)(screenWidth / this.ScaleFactor.Width);

            int buttonDim = (int)(AppSettings.ButtonDimensions * this.ScaleFactor.Width);

            // The count includes the close button.
            int totalCount = options.Count + 1;

            float fLeftMargin = 10;
            int leftMargin = (int)(fLeftMargin * this.ScaleFactor.Width);
            int left = leftMargin;

            FluidButton closeButton = new FluidButton(string.Empty, left, 5, buttonDim, buttonDim);
            closeButton.BackColor = Color.Empty;
            closeButton.Shape = ButtonShape.Flat;
            closeButton.Image = ImageFactory.GetBitmap(ImageTypes.Cross);
            closeButton.Click += new EventHandler(closeButton_Click);
            closeButton.Visible = true;
            m_Buttons.Add(closeButton);

            if (options.Count > 0) //If there are options
            {
                // Example: width 240, buttonDim 40, leftMargin 10 and three options give
                // totalCount 4 and 240 - (160 + 20) = 60 spare pixels.
                int availiablePixels = width - ((totalCount * buttonDim) + (2 * leftMargin));

                // The divisor equals options.Count, which is at least one in this branch. Integer
                // division drops any remainder, so 60 / 3 gives a gap of 20 and lefts of 10, 70,
                // 130 and 190.
                int padding = availiablePixels / (totalCount - 1);

                foreach (BarOption option in options)
                {
                    // Each button starts one gap plus one button width to the right of the
                    // previous button.
                    left += padding + buttonDim;
                    FluidButton button = new FluidButton(string.Empty, left, 5, buttonDim, buttonDim);
                    button.BackColor = Color.Empty;
                    button.Shape = ButtonShape.Flat;
                    button.Image = option.Image;
                    // Taps go straight to the option's own handler; the bar does not hide itself.
                    button.Click += new EventHandler(option.OnClick);
                    button.Visible = true;
                    m_Buttons.Add(button);
                }
            }

            foreach (FluidButton fb in m_Buttons)
            {
                Controls.Add(fb);
            }
        }

        /// <summary>
        /// Holds the close button first, then the option buttons in the order given. The field
        /// initializer runs before the constructor body, so the list already exists when the
        /// constructor fills it.
        /// </summary>
        List<FluidButton> m_Buttons = new List<FluidButton>();

        protected override void InitControl()
        {
            base.InitControl();
            // Starts hidden; only ShowOptionsBar brings it on screen.
            base.Visible = false;
            base.Bounds = new Rectangle(0, 0, AppSettings.ScreenResolution.Width, AppSettings.ButtonDimensions + 10);
            this.BackColor = Color.Black;
            this.ForeColor = Color.White;
            this.GradientFill = true;
            this.GradientFillOffset = 24;
            this.EnableDoubleBuffer = true;
        }

        /// <summary>
        /// Tracks only what ShowOptionsBar and HideOptionsBar have done.
        /// </summary>
        bool m_IsVisible = false;

        public void ShowOptionsBar()
        {
            if (!m_IsVisible)
            {
                ShowModal(ShowTransition.SlideTop);  
                m_IsVisible = true;
            }
        }

        public void HideOptionsBar()
        {
            if (m_IsVisible)
            {
                Close(ShowTransition.SlideTop);
                m_IsVisible = false;
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            HideOptionsBar();
            // A new TopBarManager is created on every close tap.
            TopBarManager topManager = new TopBarManager();
            topManager.ShowTopBar();
        }
    }
}
