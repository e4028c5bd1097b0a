namespace MediaBaseMobile.UI
{
    using System;

    /// <summary>
    /// The first page: the categories that ListBuilder holds, one CategoryTemplate row each with
    /// its entry count. A tap or Right on a row raises CategorySelected.
    /// </summary>
    public class CategoriesListBox : ListBoxBase
    {
        private CategoryTemplate template;

        protected override void InitControl()
        {
            base.InitControl();

            this.template = new CategoryTemplate();
            ItemTemplate = this.template;
            ItemHeight = this.template.Height;
            DataSource = Categories;
        }

        public NotifyList Categories
        {
            get { return ListBuilder.Instance.Categories; }
        }

        public MediaCategory SelectedCategory
        {
            get { return GetItem(SelectedItemIndex) as MediaCategory; }
        }

        public bool EditMode
        {
            get { return this.template.EditMode; }
            set { this.template.EditMode = value; }
        }

        public event EventHandler CategorySelected;

        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);
            NavigateForward();
        }

        public override bool NavigateForward()
        {
            if (SelectedCategory != null && CategorySelected != null)
                CategorySelected(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Repaints the rows, which read each category's entry count when they are bound.
        /// </summary>
        public void UpdateShow()
        {
            Invalidate();
        }
    }
}
