/*
 * A display-only list template that shows a bound string in bold in a 28-pixel row. Any other
 * item, such as a group header, shows blank. It also loads the embedded next.bmp image the first
 * time it is needed and keeps it in a static field shared by every instance.
 */
using System;
using System.Windows.Forms;
using Fluid.Controls;
using Fluid.Drawing.GdiPlus;
using System.Drawing;
using System.Reflection;
using System.IO;

namespace test
{
    public class NextTemplate : FluidTemplate
    {
        private FluidLabel nameLabel;
        private bool _editable;
        private static Image _NextButton=null;

        public static Image NextButton
        {
            get
            {
                // The bitmap is loaded from the assembly's manifest resources only on first access
                // and reused afterwards.
                if (_NextButton == null)
                {
                    Assembly thisExe = Assembly.GetExecutingAssembly();
                    Stream file = thisExe.GetManifestResourceStream("test.Resourcen.next.bmp");
                    _NextButton = new Bitmap(file);
                }
                return _NextButton;
            }
        }

        protected override void InitControl()
        {
            base.InitControl();

            this.Editable = false;

            // The label is 210 pixels wide from x 3, which leaves 27 pixels free at the right of
            // the 240-pixel row.
            this.Bounds = new Rectangle(0, 0, 240, 28);

            {
                Image _NextIcon = NextButton;
                FluidLabel label = new FluidLabel("", 3, 3, 210, 28);
                label.LineAlignment = StringAlignment.Near;
                label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                label.Font = new Font(FontFamily.GenericSansSerif, 12.0f, FontStyle.Bold);
                this.nameLabel = label;
                this.Controls.Add(label);
            }
        }

        void tb_FocusChanged(object sender, EventArgs e)
        {
            EnsureBound();
        }

        void EnsureBound()
        {
            // Rebinds to the parent list's selected row when the template is showing a different
            // index.
            if (this.ItemIndex != SelectedItemIndex)
            {
                this.Bind(SelectedItemIndex);
            }
        }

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

        public bool Editable
        {
            get { return this._editable; }
            set { this._editable = value; }
        }

        protected override void OnBindValue(object value)
        {
            string text = value as string;

            // Strings such as the vehicle names are shown as they are. Anything else clears the
            // label.
            if (text != null)
            {
                this.nameLabel.Text = text;
            }
            else
            {
                this.nameLabel.Text = "";
            }
        }

        public DetailListBox DetailListBox
        {
            get { return this.Parent as DetailListBox; }
        }

        /// <summary>
        /// No selection-dependent styling here, unlike DetailTemplate.
        /// </summary>
        protected override void OnItemUpdate(object value)
        {
        }

        public void BindData()
        {
            this.Bind((Parent as DetailListBox).SelectedItemIndex);
        }

        protected override void PaintControls(FluidPaintEventArgs pe)
        {
            base.PaintControls(pe);
 
        }
    }
}
