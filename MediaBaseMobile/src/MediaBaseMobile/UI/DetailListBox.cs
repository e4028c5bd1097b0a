/*
 * List box whose rows are drawn by one DetailTemplate; Enter binds that template to the selected
 * row and focuses it, Tab moves to the next row, and other typed characters go to the template.
 */
namespace MediaBaseMobile.UI
{
    using System.Windows.Forms;
    using Fluid.Controls;

    /// <summary>
    /// Summary description for DetailListBox.
    /// </summary>
    public class DetailListBox : ListBoxBase
    {
        private DetailTemplate template;
        private NotifyList details;

        protected override void InitControl()
        {
            base.InitControl();
            this.template = new DetailTemplate();
            this.ItemTemplate = this.template;
            // Must come after the ItemTemplate assignment, because the row height is read from the
            // template.
            ItemHeight = this.ItemTemplate.Height;
        }

        public NotifyList Details
        {
            get
            {
                return details;
            }
            set
            {
                // Reassigning the same list leaves DataSource untouched.
                if (this.details != value)
                {
                    this.details = value;
                    this.DataSource = value;
                }
            }
        }

        public override void OnKeyDown( System.Windows.Forms.KeyEventArgs e )
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    template.Bind(SelectedItemIndex);
                    template.Focus();
                    e.Handled = true;
                    break;
            }
            base.OnKeyDown( e );
        }

        public override void OnKeyPress( System.Windows.Forms.KeyPressEventArgs e )
        {
            switch (e.KeyChar)
            {
                // Drops the carriage return that follows Enter, since KeyDown already handled
                // Enter; without this case it would reach InsertKey.
                case '\r':
                    //done
                    break;
                case '\t':
                    SelectNextItem();
                    break;
                default:
                    template.InsertKey(e);
                    break;
            }
            base.OnKeyPress( e );
        }

        public DetailTemplate DetailTemplate
        {
            get
            {
                // Null if ItemTemplate has been replaced by something that is not a
                // DetailTemplate.
                return this.ItemTemplate as DetailTemplate;
            }
        }

        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);
            this.DetailTemplate.Focus();
        }
    }
}
