/*
 * A full-size panel hosting the shared static Pages control. When the user leaves the detail page,
 * it saves that page and refreshes the vehicle list. A vehicle id of 0 reloads the whole list so a
 * newly added vehicle appears. Any other id rewrites only that vehicle's row. The menu is then
 * hidden.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Fluid.Controls;
using System.Drawing;

namespace test
{
	class FahrzeugBrowser : FluidPanel, ICommandContainer
	{
        public static Pages pages;
		protected override void InitControl()
		{
			base.InitControl();
            
            this.EnableDoubleBuffer = true;
			this.BackColor = Color.Transparent;

            this.Bounds = new Rectangle(0, 0, 240, 270);

            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pages = new Pages();
            pages.SelectedIndexChanged += new EventHandler<ChangedEventArgs<int>>(pages_SelectedIndexChanged);
            pages.Bounds = new Rectangle(0, 0, this.Width, this.Height);
            pages.Anchor = AnchorStyles.None;
            this.Controls.Add(pages);
            this.Refresh();
        }

        void pages_SelectedIndexChanged(object sender, ChangedEventArgs<int> e)
        {
            Debug.WriteLine( "pages_SelectedIndexChanged :" + e.OldValue + " new: " + e.NewValue);
            // Only leaving the detail page triggers this. The vehicle id is captured before Save
            // is called.
            if (e.OldValue == pages.Pages.IndexOf(Pages.detailPage))
            {
                int id = Pages.detailListBox.DBfahrzeugid;
                Pages.detailListBox.Save();
                if (id == 0)
                    Pages.fahrzeugeListBox.LoadData();
                else
                    Pages.fahrzeugeListBox.UpdateData(id);

                Form1.HideMenu();

            }
        }
        
        public override void Focus()
        {
            pages.Focus();
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);

            // A resize can arrive before InitControl has created pages, so that case is skipped.
            if (pages == null)
                return;

            pages.Bounds = new Rectangle(0, 0, this.Width, this.Height);
        }
	}
}
