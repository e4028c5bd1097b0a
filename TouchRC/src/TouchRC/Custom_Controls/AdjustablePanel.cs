using System;
using System.Drawing;
using Fluid.Controls;
using Microsoft.Drawing;
using TouchRC.Themes;

namespace TouchRC.Custom_Controls
{
    /// <summary>
    /// A panel that shows wrapped text above its children and fits its height to it: BaseHeight
    /// plus the text height, kept within MinHeight and MaxHeight (unscaled; a MaxHeight of 0
    /// sets no limit). Every text change re-measures.
    /// </summary>
    public class AdjustablePanel : FluidPanel
    {
        private readonly StringFormat m_Format = new StringFormat();

        public event EventHandler HeightChanged;

        public int BaseHeight { get; set; }
        public int MinHeight { get; set; }
        public int MaxHeight { get; set; }

        public StringAlignment Alignment
        {
            get { return m_Format.Alignment; }
            set { m_Format.Alignment = value; Invalidate(); }
        }

        public StringAlignment LineAlignment
        {
            get { return m_Format.LineAlignment; }
            set { m_Format.LineAlignment = value; Invalidate(); }
        }

        /// <summary>
        /// Taps reach it, so Click works.
        /// </summary>
        public override bool Active
        {
            get { return true; }
        }

        protected override void InitControl()
        {
            base.InitControl();
            this.Font = Theme.CurrentTheme.StandardFont;
            this.Visible = true;
        }

        protected override void OnTextChanged()
        {
            base.OnTextChanged();
            ReadjustHeight();
        }

        public void ReadjustHeight()
        {
            int height;
            using (Graphics g = CreateGraphics())
            {
                height = BaseHeight + UnscaleY(g.MeasureStringEx(Text, Font, Width).Height);
            }
            if (MaxHeight > 0 && height > MaxHeight)
                height = MaxHeight;
            if (height < MinHeight)
                height = MinHeight;

            Height = ScaleY(height);

            if (HeightChanged != null)
                HeightChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows the panel along the bottom of its parent.
        /// </summary>
        public void ShowAdjustablePanel()
        {
            if (Parent != null)
                Top = Parent.Height - Height;
            Visible = true;
        }

        public void HideAdjustablePanel()
        {
            Visible = false;
        }

        /// <summary>
        /// The text takes the panel less BaseHeight at the bottom; the children are drawn over it.
        /// </summary>
        public override void OnPaint(FluidPaintEventArgs e)
        {
            Rectangle r = e.ControlBounds;
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(Text, Font, brush, new RectangleF(r.X, r.Y, r.Width, r.Height - ScaleY(BaseHeight)), m_Format);
            }
            base.OnPaint(e);
        }
    }
}
