/*
 * A list box of category items loaded from ListBuilder.Instance.DefaultCategories, each with an
 * IsUsed flag. The Right key marks the selected item used and the Left key clears the mark; each
 * redraws only that row. Clicking an item that is not used adds a clone of its category to
 * ListBuilder and closes the parent CategoriesPanel, so items marked used are not added by a
 * click.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace MediaBaseMobile.UI
{
    public class CategoryListBox : ListBoxBase
    {
        #region Fields
       
        private List<CategoryListBoxItem> categories;
        #endregion
        #region Control Override
        protected override void InitControl()
        {
            base.InitControl();

            // Set after the base initialisation, so this 32-pixel row height replaces any value
            // the base sets.
            ItemHeight = 32;
        }
        #endregion
        #region Properties

        public List<CategoryListBoxItem> Categories
        {
            get { return categories; }
            private set { categories = value; }
        }

        public CategoriesPanel CategoriesPanel
        {
            get { return Parent as CategoriesPanel; }
        }

        public CategoryListBoxItem Item
        {
            // The as-cast yields null when the selected item is not a CategoryListBoxItem.
            get { return GetItem(SelectedItemIndex) as CategoryListBoxItem; }
        }
        #endregion
        #region Event Interceptors
        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);
            
            if (!this.Item.IsUsed)
            {
                MediaCategory category = this.Item.Category;
            
                if (category != null)
                {
                    // A clone is added rather than the default category itself, so ListBuilder
                    // gets a separate instance from the one held in DefaultCategories.
                    ListBuilder.Instance.AddCategory(category.Clone());
                    CategoriesPanel.Close();
                }
            }
        }
        #endregion

        #region Public Methods
        internal void UpdateData()
        {
            Categories = ListBuilder.Instance.DefaultCategories;
            this.DataSource = Categories;

            SelectFirstDataItem();
        }
        #endregion

        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Keys the base class already handled are left alone; only unhandled Right and Left
            // presses are marked handled here.
            if (!e.Handled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Right:
                        e.Handled = true;
                        AddItem();
                        break;
                    case Keys.Left:
                        e.Handled = true;
                        RemoveItem();
                        break;
                }
            }
        }

        private void RemoveItem()
        {
            CategoryListBoxItem item = Item;

            if (item != null)
            {
                item.IsUsed = false;
                this.InvalidateItem(this.SelectedItemIndex);
            }
        }

        public override void AddItem()
        {
            CategoryListBoxItem item = Item;

            if (item != null)
            {
                item.IsUsed = true;
                this.InvalidateItem(this.SelectedItemIndex);
            }
        }
    }
}
