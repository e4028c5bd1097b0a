// Stand-in replacement for the Fluid touch-UI library, written from its callers.
// FluidButton, FluidLabel and FluidTextBox: the leaf controls.
namespace Fluid.Controls
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class FluidButton : FluidControl
    {
        public FluidButton()
        {
        }

        public FluidButton(string text)
        {
            Text = text;
        }

        public FluidButton(string text, int x, int y, int w, int h)
        {
            Text = text;
            Bounds = new Rectangle(x, y, w, h);
        }

        public Image Image { get; set; }

        public ButtonShape Shape { get; set; }

        /// <summary>Set: a tap raises the parent panel's Command with this text.</summary>
        public string Command { get; set; }

        public Color PressedBackColor { get; set; }

        public Color ShadowColor { get; set; }

        /// <summary>The drawn size inside Bounds, centred; Empty fills Bounds.</summary>
        public Size ButtonSize { get; set; }

        public override bool Active
        {
            get { return true; }
        }

        protected override void InitControl()
        {
            base.InitControl();
            BackColor = Color.SlateGray;
            ForeColor = Color.White;
        }

        public override bool OnClick(PointEventArgs e)
        {
            base.OnClick(e);
            FluidPanel panel = Parent as FluidPanel;
            if (Command != null && panel != null) panel.RaiseCommand(Command);
            return true;
        }

        protected override void OnPaintBackground(FluidPaintEventArgs e)
        {
        }

        public override void OnPaint(FluidPaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.ControlBounds;
            if (!ButtonSize.IsEmpty)
                r = new Rectangle(r.X + (r.Width - ButtonSize.Width) / 2, r.Y + (r.Height - ButtonSize.Height) / 2, ButtonSize.Width, ButtonSize.Height);
            Color back = Pressed ? (PressedBackColor.IsEmpty ? Darker(BackColor) : PressedBackColor) : BackColor;
            if (!back.IsEmpty && back.A != 0 && Shape != ButtonShape.None)
            {
                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (var path = ShapePath(r))
                using (var b = new SolidBrush(Enabled ? back : Color.FromArgb(back.A / 2, back)))
                    g.FillPath(b, path);
                g.SmoothingMode = mode;
            }
            if (Image != null)
            {
                float f = Math.Min(1f, Math.Min((float)r.Width / Image.Width, (float)r.Height / Image.Height));
                int w = (int)(Image.Width * f), h = (int)(Image.Height * f);
                g.DrawImage(Image, new Rectangle(r.X + (r.Width - w) / 2, r.Y + (r.Height - h) / 2, w, h));
            }
            if (Text.Length > 0)
            {
                using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                {
                    FluidLabel.DrawShadowed(g, Text, Font, Enabled ? ForeColor : Color.Gray, ShadowColor, r, format);
                }
            }
        }

        private GraphicsPath ShapePath(Rectangle r)
        {
            var path = new GraphicsPath();
            switch (Shape)
            {
                case ButtonShape.Ellipse:
                    path.AddEllipse(r);
                    break;
                case ButtonShape.Circle:
                    int d = Math.Min(r.Width, r.Height);
                    path.AddEllipse(r.X + (r.Width - d) / 2, r.Y + (r.Height - d) / 2, d, d);
                    break;
                case ButtonShape.Pill:
                    int h = Math.Max(1, Math.Min(r.Height, r.Width));
                    path.AddArc(r.X, r.Y, h, r.Height, 90, 180);
                    path.AddArc(r.Right - h, r.Y, h, r.Height, 270, 180);
                    path.CloseFigure();
                    break;
                default:
                    path.AddRectangle(r);
                    break;
            }
            return path;
        }

        internal static Color Darker(Color c)
        {
            return c.IsEmpty ? Color.DimGray : Color.FromArgb(c.A, c.R * 2 / 3, c.G * 2 / 3, c.B * 2 / 3);
        }
    }

    public class FluidLabel : FluidControl
    {
        private readonly StringFormat format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter };

        public FluidLabel()
        {
        }

        public FluidLabel(string text, int x, int y, int w, int h)
        {
            Text = text;
            Bounds = new Rectangle(x, y, w, h);
        }

        public StringAlignment Alignment
        {
            get { return format.Alignment; }
            set { format.Alignment = value; Invalidate(); }
        }

        public StringAlignment LineAlignment
        {
            get { return format.LineAlignment; }
            set { format.LineAlignment = value; Invalidate(); }
        }

        /// <summary>No shadow when Empty or Transparent.</summary>
        public Color ShadowColor { get; set; }

        /// <summary>The format the label draws with; NoWrap by default.</summary>
        public StringFormat Format
        {
            get { return format; }
        }

        public override void OnPaint(FluidPaintEventArgs e)
        {
            DrawShadowed(e.Graphics, Text, Font, ForeColor, ShadowColor, e.ControlBounds, format);
        }

        internal static void DrawShadowed(Graphics g, string text, Font font, Color fore, Color shadow, Rectangle r, StringFormat format)
        {
            if (string.IsNullOrEmpty(text)) return;
            if (!shadow.IsEmpty && shadow.A != 0)
                using (var b = new SolidBrush(shadow))
                    g.DrawString(text, font, b, new RectangleF(r.X + 1, r.Y + 1, r.Width, r.Height), format);
            using (var b = new SolidBrush(fore))
                g.DrawString(text, font, b, new RectangleF(r.X, r.Y, r.Width, r.Height), format);
        }
    }

    /// <summary>
    /// A one-line editable box: a tap focuses it, printable keys are typed in at the end,
    /// Backspace deletes, and after SelectAll the next key replaces the text.
    /// </summary>
    public class FluidTextBox : FluidControl
    {
        private readonly StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
        private bool focused;
        private bool allSelected;

        public FluidTextBox(string text, int x, int y, int w, int h)
        {
            Text = text;
            Bounds = new Rectangle(x, y, w, h);
        }

        public event EventHandler TextChanged;

        public event EventHandler FocusChanged;

        /// <summary>Raised before editing starts, so a template can bind the row first.</summary>
        public event EventHandler Bind;

        public event KeyPressEventHandler KeyPress;

        public StringAlignment Alignment
        {
            get { return format.Alignment; }
            set { format.Alignment = value; }
        }

        public StringAlignment LineAlignment
        {
            get { return format.LineAlignment; }
            set { format.LineAlignment = value; }
        }

        public bool ShowBorder { get; set; }

        public bool AllowEdit { get; set; }

        public bool Focused
        {
            get { return focused; }
        }

        public override bool Active
        {
            get { return true; }
        }

        protected override void InitControl()
        {
            base.InitControl();
            ShowBorder = true;
            AllowEdit = true;
            BackColor = Color.White;
            ForeColor = Color.Black;
        }

        public void SelectAll()
        {
            allSelected = true;
            Invalidate();
        }

        public override bool OnClick(PointEventArgs e)
        {
            base.OnClick(e);
            Focus();
            return true;
        }

        public override void Focus()
        {
            if (Bind != null) Bind(this, EventArgs.Empty);
            base.Focus();
            if (focused) return;
            focused = true;
            if (FocusChanged != null) FocusChanged(this, EventArgs.Empty);
        }

        internal override void OnFocusLost()
        {
            focused = false;
            allSelected = false;
            if (FocusChanged != null) FocusChanged(this, EventArgs.Empty);
        }

        protected override void OnTextChanged()
        {
            base.OnTextChanged();
            if (TextChanged != null) TextChanged(this, EventArgs.Empty);
        }

        public override void OnKeyPress(KeyPressEventArgs e)
        {
            if (KeyPress != null) KeyPress(this, e);
            if (e.Handled || !AllowEdit) return;
            char c = e.KeyChar;
            if (c == '\b')
            {
                Text = allSelected || Text.Length == 0 ? string.Empty : Text.Substring(0, Text.Length - 1);
            }
            else if (!char.IsControl(c))
            {
                Text = (allSelected ? string.Empty : Text) + c;
            }
            else
            {
                return;
            }
            allSelected = false;
            e.Handled = true;
        }

        public override void OnPaint(FluidPaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle r = e.ControlBounds;
            bool caret = focused && !FluidListBox.PaintingOtherRow;
            Rectangle inner = Rectangle.Inflate(r, -3, -1);
            if (caret && allSelected && Text.Length > 0)
            {
                SizeF size = g.MeasureString(Text, Font, inner.Width, format);
                int x = format.Alignment == StringAlignment.Far ? inner.Right - (int)size.Width
                    : format.Alignment == StringAlignment.Center ? inner.X + (inner.Width - (int)size.Width) / 2 : inner.X;
                g.FillRectangle(SystemBrushes.Highlight, x, inner.Y, (int)size.Width, Math.Min(inner.Height, (int)size.Height + 2));
            }
            using (var b = new SolidBrush(caret && allSelected ? SystemColors.HighlightText : ForeColor))
                g.DrawString(Text, Font, b, inner, format);
            if (caret && !allSelected)
            {
                float w = Text.Length > 0 ? MeasureWidth(g, Text) : 0;
                int h = Font.Height;
                int x = format.Alignment == StringAlignment.Far ? inner.Right
                    : format.Alignment == StringAlignment.Center ? inner.X + (inner.Width + (int)w) / 2 : inner.X + (int)w;
                int y = format.LineAlignment == StringAlignment.Far ? inner.Bottom - h
                    : format.LineAlignment == StringAlignment.Center ? inner.Y + (inner.Height - h) / 2 : inner.Y;
                using (var p = new Pen(ForeColor)) g.DrawLine(p, x, y, x, y + h);
            }
            if (ShowBorder)
                using (var p = new Pen(caret ? SystemColors.Highlight : Color.Gray))
                    g.DrawRectangle(p, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        private float MeasureWidth(Graphics g, string s)
        {
            using (var f = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.MeasureTrailingSpaces })
                return g.MeasureString(s, Font, PointF.Empty, f).Width;
        }
    }
}
