// Stand-in replacement for the Fluid touch-UI library, written from its callers.
// FluidListBox: a scrolling list bound to an IList (following IBindingList.ListChanged) whose
// rows are painted through one FluidTemplate, or as text; plus its paint arguments and
// GroupHeader rows.
namespace Fluid.Controls
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FluidListBox : FluidControl
    {
        /// <summary>Set while a row other than the live (bound) one is painted: no caret there.</summary>
        internal static bool PaintingOtherRow;

        private FluidTemplate template;
        private IList list;
        private int itemHeight = 32;
        private int selectedIndex = -1;
        private int scrollTop;

        public event EventHandler<ListBoxItemEventArgs> ItemClick;

        public event EventHandler<TemplateEventArgs> DataBound;

        #region Properties

        /// <summary>Row height, unscaled.</summary>
        public int ItemHeight
        {
            get { return itemHeight; }
            set { itemHeight = Math.Max(1, value); Invalidate(); }
        }

        public int ScaledItemHeight
        {
            get { return ScaleY(itemHeight); }
        }

        public FluidTemplate Template
        {
            get { return template; }
            set
            {
                template = value;
                if (value != null)
                {
                    value.Parent = this;
                    value.Width = Width;
                }
                Invalidate();
            }
        }

        public FluidTemplate ItemTemplate
        {
            get { return Template; }
            set { Template = value; }
        }

        public object DataSource
        {
            set
            {
                IBindingList old = list as IBindingList;
                if (old != null) old.ListChanged -= OnListChanged;
                list = value as IList;
                IBindingList now = list as IBindingList;
                if (now != null) now.ListChanged += OnListChanged;
                selectedIndex = -1;
                scrollTop = 0;
                LiveIndex = -1;
                Invalidate();
                if (DataBound != null) DataBound(this, new TemplateEventArgs());
            }
        }

        public int ItemCount
        {
            get { return list != null ? list.Count : 0; }
        }

        public int SelectedItemIndex
        {
            get { return selectedIndex; }
            set
            {
                int index = value >= 0 && value < ItemCount ? value : -1;
                if (index == selectedIndex) return;
                selectedIndex = index;
                if (template != null && LiveIndex >= 0) BindTemplate(LiveIndex);
                Invalidate();
            }
        }

        public Color SelectedBackColor { get; set; }

        public Color SelectedForeColor { get; set; }

        public Color BorderColor { get; set; }

        public Color ScrollBarButtonColor { get; set; }

        public Color ScrollBarButtonBorderColor { get; set; }

        /// <summary>
        /// This stub stores the flag but nothing reads it, so inserts and deletes are never
        /// animated; in Fluid the flag turns those animations on.
        /// </summary>
        public bool EnableInsertDeleteAnimation { get; set; }

        public override bool Active
        {
            get { return true; }
        }

        /// <summary>The row the template's live controls stand over (-1: none).</summary>
        internal int LiveIndex = -1;

        #endregion

        protected override void InitControl()
        {
            base.InitControl();
            BackColor = Color.White;
            SelectedBackColor = SystemColors.Highlight;
            SelectedForeColor = SystemColors.HighlightText;
            BorderColor = Color.LightGray;
            ScrollBarButtonColor = Color.Gray;
        }

        #region Items

        public object GetItem(int index)
        {
            return index >= 0 && index < ItemCount ? list[index] : null;
        }

        public void SelectFirstDataItem()
        {
            SelectedItemIndex = 0;
            EnsureVisible(0);
        }

        public void SelectNextItem()
        {
            if (selectedIndex + 1 < ItemCount)
            {
                SelectedItemIndex = selectedIndex + 1;
                EnsureVisible(selectedIndex);
            }
        }

        public void InvalidateItem(int index)
        {
            Invalidate();
        }

        /// <summary>Scrolls so that the row is in view; -1 does nothing.</summary>
        public void EnsureVisible(int index)
        {
            if (index < 0 || index >= ItemCount) return;
            int h = ScaledItemHeight, top = index * h;
            if (top < scrollTop) scrollTop = top;
            else if (top + h > scrollTop + Height) scrollTop = top + h - Height;
            ClampScroll();
            Invalidate();
        }

        /// <summary>The row's rectangle in the list's client coordinates.</summary>
        public Rectangle GetItemBounds(int index)
        {
            int h = ScaledItemHeight;
            return new Rectangle(0, index * h - scrollTop, Width, h);
        }

        internal void ScrollBy(int dy)
        {
            scrollTop += dy;
            ClampScroll();
            Invalidate();
        }

        private void ClampScroll()
        {
            scrollTop = Math.Max(0, Math.Min(scrollTop, ItemCount * ScaledItemHeight - Height));
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (selectedIndex >= ItemCount) selectedIndex = ItemCount - 1;
            if (LiveIndex >= ItemCount) LiveIndex = -1;
            ClampScroll();
            Invalidate();
        }

        /// <summary>Moves the template over row index and binds it to that row's item.</summary>
        internal void BindTemplate(int index)
        {
            if (template == null) return;
            template.Bounds = GetItemBounds(index);
            template.ForeColor = index == selectedIndex ? SelectedForeColor : ForeColor;
            template.DoBind(index, GetItem(index));
        }

        #endregion

        #region Virtuals

        protected virtual void OnItemClick(int index)
        {
            if (ItemClick != null) ItemClick(this, new ListBoxItemEventArgs(GetItem(index), index));
        }

        protected virtual void OnPaintItem(ListBoxItemPaintEventArgs e)
        {
        }

        /// <summary>Up and Down move the selection (taking focus back from a row's control).</summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int count = ItemCount;
            if ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) && CurrentHost != null)
                for (FluidControl c = CurrentHost.FocusedControl; c != null; c = c.Parent)
                    if (c == template) { Focus(); break; }
            if (e.KeyCode == Keys.Down && count > 0)
            {
                SelectedItemIndex = Math.Min(count - 1, selectedIndex + 1);
                EnsureVisible(selectedIndex);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up && count > 0)
            {
                SelectedItemIndex = Math.Max(0, selectedIndex - 1);
                EnsureVisible(selectedIndex);
                e.Handled = true;
            }
        }

        /// <summary>A tap on a row selects it, then calls OnItemClick.</summary>
        public override bool OnClick(PointEventArgs e)
        {
            base.OnClick(e);
            int index = (e.Y + scrollTop) / ScaledItemHeight;
            if (index < 0 || index >= ItemCount) return false;
            Focus();
            SelectedItemIndex = index;
            OnItemClick(index);
            return true;
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            if (template != null) template.Width = newSize.Width;
            ClampScroll();
        }

        #endregion

        #region Paint and hit test

        public override void OnPaint(FluidPaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle b = e.ControlBounds;
            var state = g.Save();
            g.TranslateTransform(b.X, b.Y);
            int h = ScaledItemHeight, count = ItemCount;
            for (int i = Math.Max(0, scrollTop / h); i < count && i * h - scrollTop < b.Height; i++)
            {
                Rectangle row = GetItemBounds(i);
                var args = new ListBoxItemPaintEventArgs(this, g, row, i, GetItem(i), i == selectedIndex);
                OnPaintItem(args);
                if (!args.Handled)
                {
                    args.PaintDefault();
                }
            }
            if (template != null && LiveIndex >= 0 && LiveIndex < count) BindTemplate(LiveIndex);
            if (count * h > b.Height && b.Height > 0)
            {
                int barH = Math.Max(12, b.Height * b.Height / (count * h));
                int barY = (b.Height - barH) * scrollTop / Math.Max(1, count * h - b.Height);
                using (var br = new SolidBrush(ScrollBarButtonColor.IsEmpty ? Color.Gray : ScrollBarButtonColor))
                    g.FillRectangle(br, b.Width - 4, barY, 3, barH);
            }
            if (!BorderColor.IsEmpty)
                using (var p = new Pen(BorderColor)) g.DrawRectangle(p, 0, 0, b.Width - 1, b.Height - 1);
            g.Restore(state);
        }

        /// <summary>Draws the template for a row; g has its origin at the list's client origin.</summary>
        internal void PaintTemplate(Graphics g, int index, Color fore)
        {
            BindTemplate(index);
            template.ForeColor = fore;
            PaintingOtherRow = index != LiveIndex;
            try
            {
                var state = g.Save();
                g.IntersectClip(template.Bounds);
                template.DoPaintControls(new FluidPaintEventArgs(g, template.Bounds));
                g.Restore(state);
            }
            finally
            {
                PaintingOtherRow = false;
            }
        }

        /// <summary>A tap on a control of row index works on that row: select it and bind the template there.</summary>
        internal void TapRow(int index)
        {
            SelectedItemIndex = index;
            LiveIndex = index;
            BindTemplate(index);
        }

        internal bool HasTemplate
        {
            get { return template != null; }
        }

        /// <summary>Taps and gestures in a row go first to the template's controls over that row.</summary>
        internal override FluidControl HitTest(Point p, bool tap)
        {
            int index = (p.Y + scrollTop) / ScaledItemHeight;
            if (template != null && index >= 0 && index < ItemCount)
            {
                BindTemplate(index);
                FluidControl hit = template.HitTest(new Point(p.X - template.Left, p.Y - template.Top), tap);
                if (hit != null) return hit;
            }
            return base.HitTest(p, tap);
        }

        #endregion
    }

    /// <summary>Lets OnPaintItem change a row's colours and paint it in parts.</summary>
    public class ListBoxItemPaintEventArgs : FluidPaintEventArgs
    {
        private readonly FluidListBox list;
        private readonly int index;

        internal ListBoxItemPaintEventArgs(FluidListBox list, Graphics g, Rectangle row, int index, object item, bool selected)
            : base(g, row)
        {
            this.list = list;
            this.index = index;
            Item = item;
            IsSelected = selected;
            BackColor = selected ? list.SelectedBackColor : list.BackColor;
            ForeColor = selected ? list.SelectedForeColor : list.ForeColor;
            BorderColor = list.BorderColor;
        }

        public bool IsSelected { get; private set; }

        public object Item { get; private set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }

        public Color BorderColor { get; set; }

        public bool Handled { get; set; }

        /// <summary>Background, then the template, or the item's text.</summary>
        public void PaintDefault()
        {
            FillBack(BackColor);
            if (list.HasTemplate && !(Item is GroupHeader))
            {
                list.PaintTemplate(Graphics, index, ForeColor);
                return;
            }
            Rectangle r = ControlBounds;
            using (var f = new StringFormat(StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
            using (var b = new SolidBrush(ForeColor))
            {
                Font font = Item is GroupHeader ? new Font(list.Font, FontStyle.Bold) : list.Font;
                Graphics.DrawString(Convert.ToString(Item), font, b, new RectangleF(r.X + 4, r.Y, r.Width - 8, r.Height), f);
            }
        }

        /// <summary>The selected-row background: BackColor shaded from light to full.</summary>
        public void PaintHeaderBackground()
        {
            Rectangle r = ControlBounds;
            Color c = BackColor;
            if (c.IsEmpty || c.A == 0 || r.Height <= 0) return;
            Color light = Color.FromArgb(c.A, Math.Min(255, c.R + 50), Math.Min(255, c.G + 50), Math.Min(255, c.B + 50));
            using (var b = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(r.X, r.Y - 1, r.Width, r.Height + 2), light, c, 90f))
                Graphics.FillRectangle(b, r);
        }

        public void PaintDefaultBorder()
        {
            if (BorderColor.IsEmpty) return;
            Rectangle r = ControlBounds;
            using (var p = new Pen(BorderColor)) Graphics.DrawLine(p, r.X, r.Bottom - 1, r.Right, r.Bottom - 1);
        }

        /// <summary>The template over the current BackColor.</summary>
        public void PaintTemplate()
        {
            FillBack(BackColor);
            if (list.HasTemplate) list.PaintTemplate(Graphics, index, ForeColor);
        }

        private void FillBack(Color c)
        {
            if (c.IsEmpty || c.A == 0) return;
            using (var b = new SolidBrush(c)) Graphics.FillRectangle(b, ControlBounds);
        }
    }

    /// <summary>A list item that paints as a header row.</summary>
    public class GroupHeader
    {
        public GroupHeader()
        {
        }

        public GroupHeader(string title)
        {
            Title = title;
        }

        internal string Title { get; private set; }

        public override string ToString()
        {
            return Title ?? string.Empty;
        }
    }
}
