/*
 * Label that grows to fit its text. Each text change measures the text wrapped to the current
 * width, sets Height to BaseHeight plus the measured height, and raises HeightChanged with that
 * height so a container can lay itself out again.
 */
using Fluid.Controls;
using System;
using System.Drawing;
using TouchRC.Custom_Controls.Events;
using TouchRC.Themes;
using System.Windows.Forms;
using Microsoft.Drawing;

namespace TouchRC.Custom_Controls
{
    public class AdjustableLabel: FluidLabel
    {
        protected override void InitControl()
        {
            base.InitControl();
            this.Font = Theme.CurrentTheme.StandardFont;
            this.Visible = true;
            
        }

        private int m_BaseHeight = 0;
        protected override void OnTextChanged()
        {
            base.OnTextChanged();
            this.ReadjustHeight();
        }

        public event EventHandler<HeightChangedEventArgs> HeightChanged;

        public int BaseHeight
        {
            get { return m_BaseHeight; }
            set { m_BaseHeight = value; }
        }

        /// <summary>
        /// Changing BaseHeight or Width does not resize the label by itself; call this again
        /// afterwards. With BaseHeight 10 and text measuring 36 high, Height becomes 46.
        /// </summary>
        public void ReadjustHeight()
        {
            Size size = new Size();
            using (Graphics g = CreateGraphics())
            {
                size = g.MeasureStringEx(Text, Font, this.Width);
            }

            this.Height = m_BaseHeight + size.Height;

            if(HeightChanged != null)
            {
                HeightChangedEventArgs e = new HeightChangedEventArgs();
                e.NewHeight = this.Height;
                HeightChanged(this, e);
            }
        }
    }
}
