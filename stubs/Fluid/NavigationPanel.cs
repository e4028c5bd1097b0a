// Stand-in replacement for the Fluid touch-UI library, written from its callers.
// NavigationPanel with its PageControls (a title bar with a back button, the selected page's
// control filling the middle, its buttons in a bottom bar), and MessageDialog.
namespace Fluid.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Fluid.Classes;

    public class PageControl
    {
        private string title;
        private FluidControl control;

        public PageControl(string title)
        {
            this.title = title;
            Buttons = new Collection<FluidButton>();
        }

        public FluidControl Control
        {
            get { return control; }
            set { control = value; if (Owner != null) Owner.LayoutPages(); }
        }

        public string Title
        {
            get { return title; }
            set { title = value; if (Owner != null) Owner.Invalidate(); }
        }

        public Collection<FluidButton> Buttons { get; private set; }

        internal NavigationPanel Owner { get; set; }
    }

    public class PageCollection : Collection<PageControl>
    {
        private readonly NavigationPanel owner;

        internal PageCollection(NavigationPanel owner) { this.owner = owner; }

        protected override void InsertItem(int index, PageControl item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
            owner.LayoutPages();
        }
    }

    public class NavigationPanel : FluidPanel
    {
        private const int BarHeight = 32;
        private PageCollection pages;
        private FluidButton backButton;
        private int selectedIndex = -1;
        private readonly Dictionary<PageControl, KeyValuePair<string, PageControl>> backTargets =
            new Dictionary<PageControl, KeyValuePair<string, PageControl>>();

        public event EventHandler<ChangedEventArgs<int>> SelectedIndexChanged;

        public PageCollection Pages
        {
            get { return pages ?? (pages = new PageCollection(this)); }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { Navigate(value, false); }
        }

        private PageControl Current
        {
            get { return selectedIndex >= 0 && selectedIndex < Pages.Count ? Pages[selectedIndex] : null; }
        }

        protected override void InitControl()
        {
            base.InitControl();
            backButton = new FluidButton("Back", 4, 4, 56, BarHeight - 8);
            backButton.BackColor = Color.FromArgb(70, 70, 80);
            backButton.Visible = false;
            backButton.Click += delegate { GoBack(); };
            Controls.Add(backButton);
        }

        public void Forward()
        {
            Navigate(selectedIndex + 1, false);
        }

        /// <summary>Back to the page set with SetBackButton for this page, else the one before.</summary>
        public void GoBack()
        {
            int target = selectedIndex - 1;
            KeyValuePair<string, PageControl> back;
            if (Current != null && backTargets.TryGetValue(Current, out back)) target = Pages.IndexOf(back.Value);
            Navigate(target, true);
        }

        public void Switch(PageControl page, Transition transition)
        {
            // The transition is ignored in this stub: the page is switched at once, where Fluid
            // animates the switch.
            Navigate(Pages.IndexOf(page), false);
        }

        /// <summary>Makes the back button of the current page show text and lead to target.</summary>
        public void SetBackButton(string text, PageControl target)
        {
            if (Current == null) return;
            backTargets[Current] = new KeyValuePair<string, PageControl>(text, target);
            LayoutPages();
        }

        protected virtual void BeforeNavigate(int targetIndex, bool back)
        {
        }

        public override void Focus()
        {
            if (Current != null && Current.Control != null) Current.Control.Focus();
            else base.Focus();
        }

        private void Navigate(int index, bool back)
        {
            if (index < 0 || index >= Pages.Count || index == selectedIndex) return;
            BeforeNavigate(index, back);
            int old = selectedIndex;
            selectedIndex = index;
            LayoutPages();
            if (SelectedIndexChanged != null) SelectedIndexChanged(this, new ChangedEventArgs<int>(old, index));
            if (Current.Control != null) Current.Control.Focus();
        }

        /// <summary>
        /// Puts every page's control (sized to the content area) and buttons in Controls, and
        /// shows the selected page's.
        /// </summary>
        internal void LayoutPages()
        {
            if (pages == null) return;
            int bar = ScaleY(BarHeight);
            PageControl current = Current;
            foreach (PageControl page in pages)
            {
                bool on = page == current;
                int n = page.Buttons.Count;
                if (page.Control != null)
                {
                    if (page.Control.Parent != this) Controls.Add(page.Control);
                    page.Control.Bounds = new Rectangle(0, bar, Width, Math.Max(0, Height - bar - (n > 0 ? bar : 0)));
                    page.Control.Visible = on;
                }
                for (int i = 0; i < n; i++)
                {
                    FluidButton b = page.Buttons[i];
                    if (b.Parent != this) Controls.Add(b);
                    b.Bounds = new Rectangle(i * Width / n + 2, Height - bar + 2, Width / n - 4, bar - 4);
                    b.Visible = on;
                }
            }
            if (current == null) return;
            KeyValuePair<string, PageControl> back;
            bool hasTarget = backTargets.TryGetValue(current, out back);
            backButton.Text = hasTarget ? back.Key : "Back";
            backButton.Visible = hasTarget || selectedIndex > 0;
            Controls.Remove(backButton);
            Controls.Add(backButton);
            Invalidate();
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            LayoutPages();
        }

        public override void OnPaint(FluidPaintEventArgs e)
        {
            Rectangle r = e.ControlBounds;
            int bar = ScaleY(BarHeight);
            DrawTitle(e.Graphics, new Rectangle(r.X, r.Y, r.Width, bar), Current != null ? Current.Title : null, null, Color.White);
            if (Current != null && Current.Buttons.Count > 0)
                using (var b = new SolidBrush(Color.FromArgb(40, 40, 48)))
                    e.Graphics.FillRectangle(b, r.X, r.Bottom - bar, r.Width, bar);
            base.OnPaint(e);
        }

        /// <summary>A dark shaded bar with the title centred.</summary>
        internal static void DrawTitle(Graphics g, Rectangle r, string title, Font font, Color fore)
        {
            if (r.Height <= 0) return;
            using (var b = new LinearGradientBrush(new Rectangle(r.X, r.Y - 1, r.Width, r.Height + 2), Color.FromArgb(90, 90, 100), Color.FromArgb(30, 30, 36), 90f))
                g.FillRectangle(b, r);
            if (string.IsNullOrEmpty(title)) return;
            using (var f = new StringFormat(StringFormatFlags.NoWrap) { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
            using (var bold = new Font(font ?? FluidControl.DefaultFont, FontStyle.Bold))
            using (var b = new SolidBrush(fore))
                g.DrawString(title, bold, b, new RectangleF(r.X + 64, r.Y, r.Width - 128, r.Height), f);
        }
    }

    /// <summary>A modal panel with a message and one or two buttons; showing it does not block.</summary>
    public class MessageDialog : FluidPanel
    {
        private FluidLabel label;
        private FluidButton okButton;
        private FluidButton cancelButton;

        public event EventHandler<DialogEventArgs> Result;

        public string Message
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        protected override void InitControl()
        {
            base.InitControl();
            BackColor = Color.FromArgb(60, 60, 70);
            GradientFill = true;
            GradientFillOffset = 24;
            ForeColor = Color.White;
            label = new FluidLabel();
            label.Format.FormatFlags = 0;
            label.Alignment = StringAlignment.Center;
            label.LineAlignment = StringAlignment.Center;
            okButton = new FluidButton("OK");
            cancelButton = new FluidButton("Cancel");
            okButton.Click += delegate { Answer(DialogResult.OK); };
            cancelButton.Click += delegate { Answer(DialogResult.Cancel); };
            Controls.Add(label);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
        }

        public static MessageDialog Show(string text, string ok)
        {
            return Show(text, ok, null);
        }

        /// <summary>Shows a dialog at once and returns it; an empty or null cancel text gives one button.</summary>
        public static MessageDialog Show(string text, string ok, string cancel)
        {
            MessageDialog dialog = new MessageDialog();
            dialog.Message = text;
            dialog.okButton.Text = ok;
            dialog.cancelButton.Text = cancel;
            dialog.ShowModal();
            return dialog;
        }

        public void ShowModal()
        {
            ShowModal(ShowTransition.Fade);
        }

        /// <summary>Lays the dialog out in the middle of the host before it is shown.</summary>
        public override void Show(ShowTransition transition)
        {
            Rectangle host = Host != null ? Host.ClientBounds : new Rectangle(0, 0, 240, 320);
            int margin = ScaleX(12), w = host.Width - 2 * margin, bh = ScaleY(32), pad = ScaleY(8);
            int textH;
            using (Graphics g = CreateGraphics())
                textH = (int)g.MeasureString(Message, label.Font, w - 2 * pad, label.Format).Height + 1;
            int h = Math.Min(host.Height, pad * 3 + Math.Max(textH, bh) + bh);
            Bounds = new Rectangle(margin, (host.Height - h) / 2, w, h);
            label.Bounds = new Rectangle(pad, pad, w - 2 * pad, h - 3 * pad - bh);
            bool two = !string.IsNullOrEmpty(cancelButton.Text);
            cancelButton.Visible = two;
            int bw = two ? (w - 3 * pad) / 2 : w - 2 * pad;
            okButton.Bounds = new Rectangle(pad, h - pad - bh, bw, bh);
            cancelButton.Bounds = new Rectangle(2 * pad + bw, h - pad - bh, bw, bh);
            base.Show(transition);
        }

        private void Answer(DialogResult result)
        {
            if (Result != null) Result(this, new DialogEventArgs(result));
            Close();
        }
    }
}
