/*
 * Shows a MainMenuItem's title as a label and reports clicks through ItemClick, passing the item's
 * Options and this control's Index. Index stays -1 until the owner sets it.
 */
using System;
using System.Windows.Forms;
using Fluid.Controls;
using TouchRC.Classes;
using TouchRC.Custom_Controls.Events;

namespace TouchRC.Custom_Controls
{
    public class MenuOptionControl : FluidLabel
    {
        private MainMenuItem m_Item;
        /// <summary>
        /// Passed unchanged as SelectedItemIndex, so subscribers see -1 if the owner never assigns
        /// Index.
        /// </summary>
        private int m_Index = -1;

        public event EventHandler<MenuOptionEventArgs> ItemClick;

        public MenuOptionControl(MainMenuItem item)
        {
            m_Item = item;
            base.Text = m_Item.Title;
        }

        protected override void InitControl()
        {
            base.InitControl();
            // Both this Click handler and the OnClick override can raise ItemClick.
            base.Click += new EventHandler(MenuOptionControl_Click);
        }

        /// <summary>
        /// Forced to true, so the label is always treated as active whatever the base would report.
        /// </summary>
        public override bool Active
        {
            get
            {
                return true;
            }
        }

        private void MenuOptionControl_Click(object sender, EventArgs e)
        {
            if (ItemClick != null)
            {
                MenuOptionEventArgs args = new MenuOptionEventArgs();
                args.Options = m_Item.Options;
                args.SelectedItemIndex = m_Index;
                ItemClick(this, args);
            }
        }

        /// <summary>
        /// With a subscriber attached, this raises ItemClick and returns false without calling the
        /// base; without one, the base handles the click.
        /// </summary>
        public override bool OnClick(PointEventArgs e)
        {
            if (ItemClick != null)
            {
                MenuOptionEventArgs args = new MenuOptionEventArgs();
                args.Options = m_Item.Options;
                args.SelectedItemIndex = m_Index;
                ItemClick(this, args);
                return false;
            }
            else
                return base.OnClick(e);
        }

        public int Index 
        {
            get { return m_Index; }
            set { m_Index = value; }
        }


    }
}
