// Stand-in replacement for the Fluid touch-UI library, written from its callers.
// FluidControl: the base of every control drawn on the FluidHost. Controls are not windows:
// they keep their Bounds in their parent's client coordinates and are painted, clicked and
// keyed by the host.
namespace Fluid.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class FluidControl : IDisposable
    {
        internal static readonly Font DefaultFont = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Regular);

        private static readonly Bitmap MeasureBitmap = new Bitmap(1, 1);

        private Rectangle bounds;
        private bool visible = true;
        private bool enabled = true;
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;
        private string text = string.Empty;

        public FluidControl()
        {
            Anchor = AnchorStyles.Top | AnchorStyles.Left;
            InitControl();
        }

        public event EventHandler Click;

        #region Properties

        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                if (bounds == value) return;
                Rectangle old = bounds;
                bounds = value;
                if (old.Size != value.Size) OnSizeChanged(old.Size, value.Size);
                Invalidate();
            }
        }

        public int Left
        {
            get { return bounds.X; }
            set { Bounds = new Rectangle(value, bounds.Y, bounds.Width, bounds.Height); }
        }

        public int Top
        {
            get { return bounds.Y; }
            set { Bounds = new Rectangle(bounds.X, value, bounds.Width, bounds.Height); }
        }

        public int Width
        {
            get { return bounds.Width; }
            set { Bounds = new Rectangle(bounds.X, bounds.Y, value, bounds.Height); }
        }

        public int Height
        {
            get { return bounds.Height; }
            set { Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, value); }
        }

        public Rectangle ClientRectangle
        {
            get { return new Rectangle(0, 0, bounds.Width, bounds.Height); }
        }

        /// <summary>Empty or Transparent means the control paints no background.</summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Invalidate(); }
        }

        /// <summary>Empty takes the parent's colour.</summary>
        public Color ForeColor
        {
            get
            {
                if (!foreColor.IsEmpty) return foreColor;
                return Parent != null ? Parent.ForeColor : Color.Black;
            }
            set { foreColor = value; Invalidate(); }
        }

        /// <summary>Null takes the parent's font.</summary>
        public Font Font
        {
            get { return font ?? (Parent != null ? Parent.Font : DefaultFont); }
            set { font = value; Invalidate(); }
        }

        public string Text
        {
            get { return text; }
            set
            {
                value = value ?? string.Empty;
                if (text == value) return;
                text = value;
                OnTextChanged();
                Invalidate();
            }
        }

        public AnchorStyles Anchor { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { if (visible != value) { visible = value; Invalidate(); } }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { if (enabled != value) { enabled = value; Invalidate(); } }
        }

        /// <summary>The host always paints double-buffered.</summary>
        public bool EnableDoubleBuffer { get; set; }

        public FluidControl Parent { get; internal set; }

        public SizeF ScaleFactor
        {
            get { return FluidHost.DesktopScale; }
        }

        /// <summary>Whether a tap on this control goes to it (false lets it through to the parent).</summary>
        public virtual bool Active
        {
            get { return false; }
        }

        internal FluidHost CurrentHost
        {
            get { return FluidHost.Current; }
        }

        #endregion

        #region Methods

        public int ScaleX(int value) { return (int)(value * ScaleFactor.Width); }

        public int ScaleY(int value) { return (int)(value * ScaleFactor.Height); }

        public int UnscaleX(int value) { return (int)(value / ScaleFactor.Width); }

        public int UnscaleY(int value) { return (int)(value / ScaleFactor.Height); }

        public void Invalidate()
        {
            if (CurrentHost != null) CurrentHost.InvalidateSurface();
        }

        public void Invalidate(Rectangle rect)
        {
            Invalidate();
        }

        public void Refresh()
        {
            Invalidate();
            if (CurrentHost != null) CurrentHost.Update();
        }

        /// <summary>A Graphics for measuring; works before the control is shown. The caller disposes it.</summary>
        public Graphics CreateGraphics()
        {
            return Graphics.FromImage(MeasureBitmap);
        }

        public virtual void Focus()
        {
            if (CurrentHost != null) CurrentHost.SetFocus(this);
        }

        public virtual void Dispose()
        {
        }

        #endregion

        #region Virtuals

        protected virtual void InitControl()
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void OnSizeChanged(Size oldSize, Size newSize)
        {
        }

        protected virtual void OnTextChanged()
        {
        }

        protected virtual void OnPaintBackground(FluidPaintEventArgs e)
        {
            Color c = BackColor;
            if (c.IsEmpty || c.A == 0) return;
            using (SolidBrush b = new SolidBrush(c)) e.Graphics.FillRectangle(b, e.ControlBounds);
        }

        public virtual void OnPaint(FluidPaintEventArgs e)
        {
        }

        public virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        public virtual void OnKeyPress(KeyPressEventArgs e)
        {
        }

        /// <summary>Unhandled gestures go on to the parent.</summary>
        public virtual void OnGesture(GestureEventArgs e)
        {
            if (!e.Handled && Parent != null) Parent.OnGesture(e);
        }

        /// <summary>Raises Click; returns whether the tap was taken.</summary>
        public virtual bool OnClick(PointEventArgs e)
        {
            if (Click != null) Click(this, EventArgs.Empty);
            return true;
        }

        #endregion

        #region Host plumbing

        /// <summary>Paints this control with the Graphics origin at its parent's client origin.</summary>
        internal void PaintControl(Graphics g)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0) return;
            var state = g.Save();
            g.IntersectClip(bounds);
            var e = new FluidPaintEventArgs(g, bounds);
            OnPaintBackground(e);
            OnPaint(e);
            g.Restore(state);
        }

        /// <summary>
        /// The deepest control at p (in this control's own coordinates); for taps only Active ones.
        /// </summary>
        internal virtual FluidControl HitTest(Point p, bool tap)
        {
            return !tap || Active ? this : null;
        }

        /// <summary>Offset of this control's client origin on the host.</summary>
        internal Point HostOrigin
        {
            get
            {
                Point o = bounds.Location;
                for (FluidControl c = Parent; c != null; c = c.Parent) o.Offset(c.bounds.Location);
                return o;
            }
        }

        /// <summary>Whether this control and all its parents are visible.</summary>
        internal bool IsShown
        {
            get
            {
                for (FluidControl c = this; c != null; c = c.Parent) if (!c.visible) return false;
                return true;
            }
        }

        internal virtual void OnFocusLost()
        {
        }

        internal bool Pressed;

        #endregion
    }
}
