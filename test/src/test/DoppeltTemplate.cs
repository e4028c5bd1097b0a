/*
 * List-item template that shows a bold name on the left and a right-aligned value in one 240×28
 * row, filled from a string array when the list binds an item.
 */
using System;
using System.Drawing;
using Fluid.Controls;
using System.Windows.Forms;

namespace test
{
	public class DoppeltTemplate : FluidTemplate
	{

		private FluidLabel nameLabel;

		private FluidLabel valueLabel;

        private bool editable = false;


		protected override void InitControl()
		{
			base.InitControl();

			Editable = false;

            Bounds = new Rectangle(0, 0, 240, 28);


			// The two labels overlap: the name spans the full width, and the value covers x 90 to
			// 240 with far alignment so values end at the right edge.
			FluidLabel l1 = new FluidLabel("", 3, 0, 240, 28);
			this.nameLabel = l1;
			l1.LineAlignment = StringAlignment.Center;
			l1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			l1.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
			l1.ForeColor = System.Drawing.Color.Black;			
			this.Controls.Add(l1);

			FluidLabel l2 = new FluidLabel("", 90, 0, 150, 28);
			this.valueLabel = l2;
			l2.LineAlignment = StringAlignment.Center;
			l2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			l2.Font = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Regular);
			l2.ForeColor = System.Drawing.Color.Black;
			l2.Alignment = StringAlignment.Far;
			this.Controls.Add(l2);

		}

		private void tb_FocusChanged(object sender, EventArgs e)
		{
			EnsureBound();
		}



		private void EnsureBound()
		{
			// Rebinds only when the shown item differs from the parent list's selection.
			if (base.ItemIndex == this.SelectedItemIndex) return;

			base.Bind(this.SelectedItemIndex);
		}

		private void tb_Bind(object sender, EventArgs e)
		{
			if (base.ItemIndex == this.SelectedItemIndex) return;

			this.BindData();
		}

		public int SelectedItemIndex
		{
			get { return (this.Parent as FluidListBox).SelectedItemIndex; }
		}

        public bool Editable
        {
            get { return editable; }
            set { editable = value; }
        }



		protected override void OnBindValue(object value)
		{
			// Entries 1 and 2 become name and value, so the array needs at least three elements;
			// any value that is not a string array blanks both labels.
			string[] s = value as string[];

			if (s != null)
			{
				nameLabel.Text = s[1];
				valueLabel.Text = s[2];
			}
			else
			{
				nameLabel.Text = "";
				valueLabel.Text = "";
			}


		}

		protected override void OnItemUpdate(object value)
		{
		}

		public void BindData()
		{

			base.Bind((this.Parent as DetailListBox).SelectedItemIndex);
		}
	}
}
