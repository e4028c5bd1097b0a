// Copy of test/src/test/ListBoxBase.cs, changed only in its namespace, so that it reads this program's Theme.Current.
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;
using Fluid.Global;

namespace MediaBaseMobile.UI
{
    /// <summary>
    /// Base list for the pages. It reads its colours from Theme.Current once, at initialisation,
    /// and paints group headers and the selected row itself.
    /// </summary>
    public class ListBoxBase : FluidListBox
    {
        private Theme theme;

        protected override void InitControl()
        {
            // Set before base.InitControl, so any member that reads the theme finds it even if the
            // base calls that member while initialising.
            this.theme = Theme.Current;

            base.InitControl();

            this.EnableDoubleBuffer = true;
            this.BackColor = this.theme.ListBackColor;
            this.ForeColor = this.theme.ListForeColor;
            this.BorderColor = this.theme.ListBorderColor;
            this.ScrollBarButtonColor = this.theme.ScrollbarColor;
            this.ScrollBarButtonBorderColor = this.theme.ScrollbarBorderColor;
        }

        public Theme Theme
        {
            get { return this.theme; }
        }

        protected override void OnPaintItem(ListBoxItemPaintEventArgs e)
        {
            if (e.IsSelected)
            {
                e.BackColor = this.theme.ListSelectedBackColor;
                e.ForeColor = this.theme.ListSelectedForeColor;
            }
            else
            {
                e.BackColor = this.theme.ListBackColor;
                e.ForeColor = this.theme.ListForeColor;
            }

            // Group headers are painted as plain rows in the header colour, whether selected or
            // not. Any other selected row gets the header background and a border, then its
            // template drawn on a transparent back so that background shows through.
            if (e.Item is GroupHeader)
            {
                e.BackColor = this.theme.ListHeaderBackColor;
                e.PaintDefault();
                e.Handled = true;
            }
            else if (e.IsSelected)
            {
                e.BorderColor = e.BorderColor;
                e.PaintHeaderBackground();
                e.PaintDefaultBorder();
                e.BackColor = Color.Transparent;
                e.PaintTemplate();
                e.Handled = true;
            }

            base.OnPaintItem(e);
        }

        public virtual void AddItem()
        {
        }

        /// <summary>
        /// Right is acted on only when the base list left the key unhandled. It stays unhandled
        /// unless NavigateForward, which returns false by default, returns true.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Right:
                        e.Handled = NavigateForward();
                        break;
                }
            }
        }

        public virtual bool NavigateForward()
        {
            return false;
        }
    }

}
