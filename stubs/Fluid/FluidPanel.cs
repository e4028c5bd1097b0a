// Stand-in replacement for the Fluid touch-UI library, written from its callers.
// FluidPanel: a container of FluidControls that is shown on the FluidHost's panel stack (or,
// as a child, just toggled visible); FluidTemplate: the row container a FluidListBox binds.
namespace Fluid.Controls
{
    using System;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>The children of a container; adding one sets its Parent.</summary>
    public class FluidControlCollection : Collection<FluidControl>
    {
        private readonly FluidControl owner;

        internal FluidControlCollection(FluidControl owner) { this.owner = owner; }

        protected override void InsertItem(int index, FluidControl item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
            owner.Invalidate();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            owner.Invalidate();
        }
    }

    public class FluidPanel : FluidControl
    {
        private FluidControlCollection controls;

        public FluidPanel()
        {
        }

        public FluidPanel(int x, int y, int w, int h)
        {
            Bounds = new Rectangle(x, y, w, h);
        }

        public event EventHandler AnimationCompleted;

        public event EventHandler<CommandEventArgs> Command;

        public FluidControlCollection Controls
        {
            get { return controls ?? (controls = new FluidControlCollection(this)); }
        }

        public bool GradientFill { get; set; }

        public int GradientFillOffset { get; set; }

        /// <summary>End position of a show; shows here end where the panel's Bounds are.</summary>
        public int OriginalTop { get; set; }

        public int OriginalLeft { get; set; }

        public FluidHost Host
        {
            get { return FluidHost.Current; }
        }

        internal bool IsModal;

        /// <summary>Shown with ShowMaximized: follows the host's size.</summary>
        internal bool IsMaximized;

        #region Show and close

        public void ShowMaximized()
        {
            ShowMaximized(ShowTransition.FromBottom);
        }

        public void ShowMaximized(ShowTransition transition)
        {
            IsMaximized = true;
            if (Host != null) Bounds = Host.ClientBounds;
            Show(transition);
        }

        public void ShowModal(ShowTransition transition)
        {
            IsModal = true;
            Show(transition);
        }

        /// <summary>
        /// Shows a top-level panel on the host's stack, or makes a child panel visible.
        /// Transitions are drawn at once.
        /// </summary>
        public virtual void Show(ShowTransition transition)
        {
            // Unlike Fluid, which plays the transition as an animation and raises
            // AnimationCompleted when it ends, this stub ignores the transition and raises
            // AnimationCompleted before Show returns.
            Visible = true;
            if (Parent == null && Host != null && Host.Push(this))
                Focus();
            OnAnimationCompleted();
        }

        public void Close()
        {
            Close(ShowTransition.FromBottom);
        }

        public void Close(ShowTransition transition)
        {
            // The transition is ignored in this stub: the panel is hidden or popped at once, where
            // Fluid animates the close.
            if (Parent != null)
                Visible = false;
            else if (Host != null)
                Host.Pop(this);
        }

        internal void OnAnimationCompleted()
        {
            if (AnimationCompleted != null) AnimationCompleted(this, EventArgs.Empty);
        }

        internal void RaiseCommand(string command)
        {
            if (Command != null) Command(this, new CommandEventArgs(command));
        }

        #endregion

        #region Layout, paint, hit test

        /// <summary>Moves and sizes the anchored children by the change, as WinForms does.</summary>
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            if (controls == null) return;
            int dw = newSize.Width - oldSize.Width, dh = newSize.Height - oldSize.Height;
            foreach (FluidControl c in controls)
            {
                Rectangle r = c.Bounds;
                AnchorStyles a = c.Anchor;
                int x = r.X, y = r.Y, w = r.Width, h = r.Height;
                Move(ref x, ref w, dw, (a & AnchorStyles.Left) != 0, (a & AnchorStyles.Right) != 0);
                Move(ref y, ref h, dh, (a & AnchorStyles.Top) != 0, (a & AnchorStyles.Bottom) != 0);
                c.Bounds = new Rectangle(x, y, w, h);
            }
        }

        private static void Move(ref int pos, ref int size, int delta, bool near, bool far)
        {
            if (near && far) size += delta;
            else if (far) pos += delta;
            else if (!near) pos += delta / 2;
        }

        protected override void OnPaintBackground(FluidPaintEventArgs e)
        {
            Color c = BackColor;
            if (!GradientFill || c.IsEmpty || c.A == 0 || e.ControlBounds.Height <= 0)
            {
                base.OnPaintBackground(e);
                return;
            }
            Rectangle r = e.ControlBounds;
            Color light = Color.FromArgb(c.A, Math.Min(255, c.R + 60), Math.Min(255, c.G + 60), Math.Min(255, c.B + 60));
            int split = Math.Min(r.Height, Math.Max(1, ScaleY(GradientFillOffset)));
            using (var b = new LinearGradientBrush(new Rectangle(r.X, r.Y - 1, r.Width, split + 2), light, c, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(b, r.X, r.Y, r.Width, split);
            using (var b = new SolidBrush(c))
                e.Graphics.FillRectangle(b, r.X, r.Y + split, r.Width, r.Height - split);
        }

        /// <summary>Paints the children in order; the panel's own background is OnPaintBackground's.</summary>
        public override void OnPaint(FluidPaintEventArgs e)
        {
            PaintChildren(e);
        }

        internal void PaintChildren(FluidPaintEventArgs e)
        {
            if (controls == null) return;
            Graphics g = e.Graphics;
            var state = g.Save();
            g.TranslateTransform(e.ControlBounds.X, e.ControlBounds.Y);
            foreach (FluidControl c in new System.Collections.Generic.List<FluidControl>(controls))
                if (c.Visible) c.PaintControl(g);
            g.Restore(state);
        }

        internal override FluidControl HitTest(Point p, bool tap)
        {
            if (controls != null)
            {
                for (int i = controls.Count - 1; i >= 0; i--)
                {
                    FluidControl c = controls[i];
                    if (!c.Visible || !c.Enabled || !c.Bounds.Contains(p)) continue;
                    FluidControl hit = c.HitTest(new Point(p.X - c.Left, p.Y - c.Top), tap);
                    if (hit != null) return hit;
                }
            }
            return base.HitTest(p, tap);
        }

        #endregion
    }

    /// <summary>
    /// One instance draws every row of a FluidListBox: the list binds it to a row (ItemIndex,
    /// Item, OnBindValue, OnItemUpdate), moves it over that row and paints it.
    /// </summary>
    public class FluidTemplate : FluidPanel
    {
        private int initLevel;

        public int ItemIndex { get; internal set; }

        public object Item { get; internal set; }

        internal FluidListBox ListBox
        {
            get { return Parent as FluidListBox; }
        }

        /// <summary>Binds the template to row index and keeps its live controls over that row.</summary>
        public void Bind(int index)
        {
            FluidListBox list = ListBox;
            if (list == null) return;
            list.LiveIndex = index;
            list.BindTemplate(index);
        }

        public void BeginInit()
        {
            initLevel++;
        }

        public void EndInit()
        {
            if (initLevel > 0 && --initLevel == 0) Invalidate();
        }

        protected virtual void OnBindValue(object value)
        {
        }

        protected virtual void OnItemUpdate(object value)
        {
        }

        protected virtual void PaintControls(FluidPaintEventArgs e)
        {
            PaintChildren(e);
        }

        internal void DoBind(int index, object item)
        {
            ItemIndex = index;
            Item = item;
            OnBindValue(item);
            OnItemUpdate(item);
        }

        internal void DoPaintControls(FluidPaintEventArgs e)
        {
            PaintControls(e);
        }
    }

    /// <summary>A title bar with a back button.</summary>
    public class FluidHeader : FluidPanel
    {
        private FluidButton backButton;
        private string title;

        protected override void InitControl()
        {
            base.InitControl();
            Bounds = new Rectangle(0, 0, 240, 32);
            BackColor = Color.FromArgb(40, 40, 40);
            GradientFill = true;
            GradientFillOffset = 16;
            ForeColor = Color.White;
            Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            backButton = new FluidButton("Back", 4, 4, 56, 24);
            Controls.Add(backButton);
        }

        public FluidButton BackButton
        {
            get { return backButton; }
        }

        public string Title
        {
            set { title = value; Invalidate(); }
        }

        public override void OnPaint(FluidPaintEventArgs e)
        {
            NavigationPanel.DrawTitle(e.Graphics, e.ControlBounds, title, Font, ForeColor);
            base.OnPaint(e);
        }
    }
}
