/*
 * A list box with a transparent background whose height follows its item count. The height is
 * capped so the list's bottom edge stays no lower than the bottom edge given when Bounds was last
 * set. Setting Bounds records that edge, then recomputes the height.
 */
using Fluid.Controls;
using System.Drawing;
using TouchRC.Custom_Controls;
using TouchRC.Logic;
using TouchRC.Themes;

namespace TouchRC.ListBoxes
{
    public class TransparentListBox : FluidListBox
    {
        private int m_MaxHeightFromBottom = 0;

        protected void UpdateHeight()
        {
            int height = ((ItemCount * ScaledItemHeight) + ScaleY(HeightMargin));
            // The cap is the scaled screen height, minus the recorded bottom distance, minus the
            // top.
            int maxHeight = ScaleY(AppSettings.ScreenResolution.Height) - (ScaleY(m_MaxHeightFromBottom) + Bounds.Y);
            if (height > maxHeight) 
                height = maxHeight;
            Height = height;
            this.Invalidate();
        }

        private int m_HeightMargin;
        public int HeightMargin 
        {
            get { return m_HeightMargin; }
            set { m_HeightMargin = value; }
        }

        public new Rectangle Bounds 
        {
            get { return base.Bounds; }
            set 
            {
                // Stores the distance, in unscaled units, from the requested bottom edge to the
                // screen bottom. The requested height itself is then discarded in favour of the
                // computed one.
                m_MaxHeightFromBottom = AppSettings.ScreenResolution.Height - UnscaleY(value.Y + value.Height);

                base.Bounds = new Rectangle(value.X, value.Y, value.Width, Height);

                UpdateHeight();
            }
        }


        protected override void InitControl()
        {
            base.InitControl();
            BackColor = Color.Transparent;
        }
    }
}
