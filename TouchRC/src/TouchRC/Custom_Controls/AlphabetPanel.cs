/*
 * Stacks one full-width button per given string from top to bottom. When a button is tapped,
 * AlphaSelected is raised with that button's text. Buttons get no bounds until SetButtonPositions
 * is called, so it must run after the panel has its final size.
 */
using System;
using System.Collections.Generic;
using Fluid.Controls;
using System.Drawing;
using Fluid;
using TouchRC.Custom_Controls.Events;
using Fluid.Styles;

namespace TouchRC.Custom_Controls
{
    public class AlphabetPanel : FluidPanel
    {
        public event EventHandler<AlphaSelectedEventArgs> AlphaSelected;

        List<FluidButton> m_Buttons = new List<FluidButton>();

        public AlphabetPanel(params string[] values)
        {
            foreach (string s in values)
            {
                FluidButton button = new FluidButton(s);
                button.BackColor = Color.Black;
                button.ForeColor = Color.White;
                button.Click += new EventHandler(button_Click);
                button.Visible = true;
                m_Buttons.Add(button);
                Controls.Add(button);
            }
        }

        /// <summary>
        /// Paints no background of its own.
        /// </summary>
        protected override void OnPaintBackground(FluidPaintEventArgs e)
        {
        }

        public void SetButtonPositions()
        {
            // Splits the height evenly in unscaled units and drops any remainder. For example, a
            // height of 260 and 26 buttons gives 10 each. An empty value list makes this a
            // division by zero.
            int buttonHeight = UnscaleY(Height) / m_Buttons.Count;
            int buttonWidth = UnscaleX(Width);
            int top = 0;
            foreach (FluidButton fb in m_Buttons)
            {
                fb.Bounds = new Rectangle(0, fb.ScaleY(top), fb.ScaleX(buttonWidth), fb.ScaleY(buttonHeight));
                top += buttonHeight;
            }
        }

        void button_Click(object sender, EventArgs e)
        {
            // Nothing is raised when there are no subscribers or when the sender is not a
            // FluidButton.
            if (AlphaSelected != null)
            {
                FluidButton fb = sender as FluidButton;
                if (fb != null)
                {
                    AlphaSelectedEventArgs args = new AlphaSelectedEventArgs();
                    args.Value = fb.Text;
                    AlphaSelected(sender, args);
                }
            }
        }
    }
}
