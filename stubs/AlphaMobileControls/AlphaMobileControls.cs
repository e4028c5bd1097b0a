// Replacement for AlphaMobileControls (an outside library for the devices): alpha-blended image, label,
// image button, panel and form over WinForms. Each control takes no focus and draws itself over what lies
// beneath it in its parent (the parent's back colour, then the controls lower in the z-order), so pictures,
// labels and buttons blend with their alpha over one another.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AlphaMobileControls
{
    /// <summary>
    /// A picture with its alpha channel, loaded from a file (the path may use backslashes) and held as
    /// 32-bit ARGB: Mono draws a picture without alpha (24-bit PNG, JPEG) on a window as nothing, and
    /// nothing more on that paint.
    /// </summary>
    public class AlphaImage
    {
        internal Bitmap Bitmap { get; private set; }

        public static AlphaImage CreateFromFile(string path)
        {
            using (Bitmap loaded = new Bitmap(path.Replace('\\', Path.DirectorySeparatorChar)))
                return new AlphaImage { Bitmap = new Bitmap(loaded) };
        }
    }

    /// <summary>
    /// Base of the alpha controls: draws what lies beneath it, then its own content.
    /// </summary>
    public class AlphaControl : Control
    {
        private Rectangle lastBounds;

        public AlphaControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// Draws this control's own content with its top-left corner at the origin of g.
        /// </summary>
        protected virtual void PaintContent(Graphics g)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintBeneath(this, e.Graphics);
            PaintContent(e.Graphics);
        }

        /// <summary>
        /// Draws a control and its alpha children at the origin of g.
        /// </summary>
        private static void Render(Control c, Graphics g)
        {
            if (!c.Visible || !(c is AlphaControl)) return;
            System.Drawing.Drawing2D.GraphicsState state = g.Save();
            g.IntersectClip(new Rectangle(0, 0, c.Width, c.Height));
            ((AlphaControl)c).PaintContent(g);
            for (int i = c.Controls.Count - 1; i >= 0; i--)
            {
                Control child = c.Controls[i];
                g.TranslateTransform(child.Left, child.Top);
                Render(child, g);
                g.TranslateTransform(-child.Left, -child.Top);
            }
            g.Restore(state);
        }

        /// <summary>
        /// Draws what lies beneath c in its parent, with c's top-left corner at the origin of g.
        /// </summary>
        private static void PaintBeneath(Control c, Graphics g)
        {
            Control parent = c.Parent;
            if (parent == null) return;
            System.Drawing.Drawing2D.GraphicsState state = g.Save();
            g.TranslateTransform(-c.Left, -c.Top);
            if (parent is AlphaControl)
            {
                PaintBeneath(parent, g);
                ((AlphaControl)parent).PaintContent(g);
            }
            else
            {
                using (Brush brush = new SolidBrush(parent.BackColor)) g.FillRectangle(brush, c.Bounds);
            }
            for (int i = parent.Controls.Count - 1; i > parent.Controls.IndexOf(c); i--)
            {
                Control below = parent.Controls[i];
                if (!below.Bounds.IntersectsWith(c.Bounds)) continue;
                g.TranslateTransform(below.Left, below.Top);
                Render(below, g);
                g.TranslateTransform(-below.Left, -below.Top);
            }
            g.Restore(state);
        }

        /// <summary>
        /// Repaints this control and the controls above it that show it through.
        /// </summary>
        protected void Redraw()
        {
            Invalidate();
            InvalidateAbove(this, Bounds);
        }

        private static void InvalidateAbove(Control c, Rectangle area)
        {
            Control parent = c.Parent;
            if (parent == null) return;
            int index = parent.Controls.IndexOf(c);
            for (int i = 0; i < index; i++)
            {
                if (parent.Controls[i].Bounds.IntersectsWith(area)) parent.Controls[i].Invalidate(true);
            }
            if (parent is AlphaControl)
            {
                area.Offset(parent.Location);
                InvalidateAbove(parent, area);
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            BoundsChanged();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            BoundsChanged();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            InvalidateAbove(this, Bounds);
        }

        private void BoundsChanged()
        {
            InvalidateAbove(this, Rectangle.Union(lastBounds, Bounds));
            lastBounds = Bounds;
        }
    }

    /// <summary>
    /// A picture drawn stretched to the control's bounds.
    /// </summary>
    public class AlphaPictureBox : AlphaControl
    {
        private AlphaImage image;

        public AlphaImage Image
        {
            get { return image; }
            set { image = value; Redraw(); }
        }

        protected override void PaintContent(Graphics g)
        {
            if (image != null) g.DrawImage(image.Bitmap, new Rectangle(0, 0, Width, Height));
        }
    }

    /// <summary>
    /// Text alone, with no background.
    /// </summary>
    public class AlphaLabel : AlphaControl
    {
        protected override Size DefaultSize
        {
            get { return new Size(100, 20); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Redraw();
        }

        protected override void PaintContent(Graphics g)
        {
            if (string.IsNullOrEmpty(Text)) return;
            using (Brush brush = new SolidBrush(ForeColor)) g.DrawString(Text, Font, brush, new RectangleF(0, 0, Width, Height));
        }
    }

    /// <summary>
    /// A button drawn from pictures: its background, the active one while pressed, the disabled one when disabled.
    /// </summary>
    public class AlphaImageButton : AlphaControl
    {
        private AlphaImage backgroundImage;
        private AlphaImage activeBackgroundImage;
        private AlphaImage disabledBackgroundImage;
        private bool pressed;

        public new AlphaImage BackgroundImage
        {
            get { return backgroundImage; }
            set { backgroundImage = value; Redraw(); }
        }

        public AlphaImage ActiveBackgroundImage
        {
            get { return activeBackgroundImage; }
            set { activeBackgroundImage = value; Redraw(); }
        }

        public AlphaImage DisabledBackgroundImage
        {
            get { return disabledBackgroundImage; }
            set { disabledBackgroundImage = value; Redraw(); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = true;
            Redraw();
            Update();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Redraw();
            Update();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Redraw();
        }

        protected override void PaintContent(Graphics g)
        {
            AlphaImage image = !Enabled ? disabledBackgroundImage : (pressed ? activeBackgroundImage : backgroundImage);
            if (image != null) g.DrawImage(image.Bitmap, new Rectangle(0, 0, Width, Height));
        }
    }

    /// <summary>
    /// A container of alpha controls with no content of its own.
    /// </summary>
    public class AlphaPanel : AlphaControl
    {
    }

    /// <summary>
    /// The form the alpha controls sit on. As on the devices, its window exists from construction (so
    /// BeginInvoke works before it is shown) and it is laid out (Resize) when first shown; Menu is a menu
    /// of its own that is never attached.
    /// </summary>
    public class AlphaForm : Form
    {
        private MainMenu menu = new MainMenu();

        public AlphaForm()
        {
            CreateHandle();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            OnResize(EventArgs.Empty);
        }

        /// <summary>
        /// The alpha controls are drawn where they are put: the form never scrolls to them.
        /// </summary>
        public override bool AutoScroll
        {
            get { return false; }
            set { }
        }

        public new MainMenu Menu
        {
            get { return menu; }
            set { menu = value; }
        }
    }
}
