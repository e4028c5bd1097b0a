/*
 * A list item template that edits one name/value pair. A small coloured title sits above a bold
 * text box, both bound to a PWNameValue item. Typing in the box writes straight back through the
 * item's Value setter, which marks the owning NotifyList as modified. Before focus or key input is
 * used, the template rebinds itself to the parent list's selected index. Editing is only enabled
 * on the selected row.
 */
using System;
using System.Windows.Forms;
using Fluid.Controls;
using Fluid.Drawing.GdiPlus;
using System.Drawing;

namespace test
{
    public class DetailTemplate : FluidTemplate
    {
        private FluidLabel nameLabel;
        private FluidTextBox valueTb;
        private bool _editable;
        private bool _getFocus;

        protected override void InitControl()
        {
            base.InitControl();

            // Editable only permits editing. OnItemUpdate also requires the row to be selected.
            this.Editable = true;

            // Row 40 pixels high: the title label covers y 3 to 17 and the text box starts at y
            // 17.
            this.Bounds = new Rectangle(0, 0, 240, 40);

            {
                FluidTextBox textBox = new FluidTextBox("", 3, 17, 228, 24);
                textBox.LineAlignment = StringAlignment.Near;
                textBox.Alignment = StringAlignment.Near;
                textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                textBox.Font = new Font(FontFamily.GenericSansSerif, 10.0f, FontStyle.Bold);
                textBox.ShowBorder = false;
                textBox.BackColor = Color.Transparent;
                textBox.TextChanged += new EventHandler(tb_TextChanged);
                textBox.FocusChanged += new EventHandler(tb_FocusChanged);
                textBox.Bind += new EventHandler(tb_Bind);
                this.valueTb = textBox;
                this.Controls.Add(textBox);
            }

            {
                FluidLabel label = new FluidLabel("", 3, 3, 228, 14);
                label.LineAlignment = StringAlignment.Near;
                label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                label.Font = new Font(FontFamily.GenericSansSerif, 7.0f, FontStyle.Regular);
                label.ForeColor = Color.SteelBlue;
                this.nameLabel = label;
                this.Controls.Add(label);
            }
        }

        void tb_FocusChanged(object sender, EventArgs e)
        {
            EnsureBound();
        }

        /// <summary>
        /// If the template is currently showing another row, it rebinds to the selected row. This
        /// makes edits reach the selected item.
        /// </summary>
        void EnsureBound()
        {
            if (this.ItemIndex != SelectedItemIndex)
            {
                this.Bind(SelectedItemIndex);
            }
        }

        /// <summary>
        /// Same check as EnsureBound, but it goes through BindData, which needs the parent to be a
        /// DetailListBox.
        /// </summary>
        void tb_Bind(object sender, EventArgs e)
        {
            if (this.ItemIndex != SelectedItemIndex)
            {
                BindData();
            }
        }

        public int SelectedItemIndex
        {
            get { return (this.Parent as FluidListBox).SelectedItemIndex; }
        }

        void tb_TextChanged(object sender, EventArgs e)
        {
            // Items that are not a PWNameValue are ignored. Unchanged or both-empty values are
            // ignored by the Value setter, so the list is not marked modified.
            PWNameValue pwItem = this.Item as PWNameValue;
            if (pwItem != null)
            {
                pwItem.Value = this.valueTb.Text;
            }
        }

        public bool Editable
        {
            get { return this._editable; }
            set { this._editable = value; }
        }

        protected override void OnBindValue(object value)
        {
            PWNameValue pwItem = value as PWNameValue;

            // Any value that is not a PWNameValue clears both the title and the text.
            if (pwItem != null)
            {
                this.nameLabel.Text = pwItem.Title;
                this.valueTb.Text = pwItem.Value;
            }
            else
            {
                this.nameLabel.Text = "";
                this.valueTb.Text = "";
            }
        }

        public DetailListBox DetailListBox
        {
            get { return this.Parent as DetailListBox; }
        }

        protected override void OnItemUpdate(object value)
        {
            DetailListBox listBox = this.DetailListBox;

            // The selected row gets a black and dark-orange blended title. Other rows keep
            // SteelBlue.
            bool isSelected = listBox.SelectedItemIndex == this.ItemIndex;

            this.nameLabel.ForeColor = isSelected
                ? Fluid.Drawing.GdiPlus.ColorConverter.AlphaBlendColor(Color.Black, Color.DarkOrange, 160)
                : Color.SteelBlue;
            this.valueTb.AllowEdit = this.Editable && SelectedItemIndex == this.ItemIndex;
        }

        public void BindData()
        {
            this.Bind((Parent as DetailListBox).SelectedItemIndex);
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            switch (e.KeyCode)
            {
                // The first Return moves focus into the text box, and the next one gives focus
                // back to the parent list. In both cases the key is marked handled.
                case Keys.Return:
                    if (!valueTb.Focused)
                    {
                        valueTb.Focus();
                    }
                    else
                        this.Parent.Focus();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Return is skipped here because OnKeyDown already handles it. Any other key first rebinds
        /// to the selected row and focuses the text box. The key is then forwarded only if the box
        /// really took focus, so the first typed character becomes the box's input.
        /// </summary>
        public void InsertKey(KeyPressEventArgs e)
        {
            if(e.KeyChar == '\r')
                return;

            if (this.ItemIndex != SelectedItemIndex)
            {
                BindData();
            }
            if (!valueTb.Focused)
            {
                this.Focus();
                if (valueTb.Focused)
                    valueTb.OnKeyPress(e);
            }
        }

        public bool IsFocused
        {
            get { return valueTb.Focused; }
        }

        public bool GetFocus
        {
            get { return this._getFocus; }
            set { this._getFocus = value; }
        }

        /// <summary>
        /// Selecting all text on entry makes typing replace the current value. Nothing happens if
        /// the box already has focus.
        /// </summary>
        public override void Focus()
        {
            if (!valueTb.Focused)
            {
                valueTb.Focus();
                valueTb.SelectAll();
            }
        }
    }
}
