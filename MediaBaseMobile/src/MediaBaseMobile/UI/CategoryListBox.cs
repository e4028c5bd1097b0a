namespace MediaBaseMobile.UI
{
    using System;
    using System.Windows.Forms;
    using Fluid.Controls;
    using Fluid.Controls.EventArguments;
    using Properties;
    using System.Collections.Generic;

    /// <summary>
    /// The <see cref="CategoryListBox"/> control.
    /// </summary>
    public class CategoryListBox : FluidListBox
    {
        #region Methods

        #region Protected Methods

        /// <summary>
        /// Actually creates the item instances. For example to have <see cref="CategoryListBoxItem"/> be in the <see cref="CategoryListBox"/>,
        /// Return a new <see cref="CategoryListBoxItem"/> here.
        /// </summary>
        /// <returns>
        /// a new instance of <see cref="CategoryListBoxItem"/>
        /// </returns>
        protected override ListBoxItem CreateItemInstance()
        {
            // Categories casts every item to CategoryListBoxItem, so any other item type in Items
            // would throw there.
            return new CategoryListBoxItem();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the checked categories.
        /// </summary>
        public List<CategoryListBoxItem> Categories
        {
            get
            {
                // A new list on each read, holding only the checked items in list order; it is
                // empty when none are checked.
                List<CategoryListBoxItem> categories = new List<CategoryListBoxItem>();
                foreach (CategoryListBoxItem item in this.Items)
                {
                    if (item.Checked)
                        categories.Add(item);
                }
                return categories;
            }
        }
        #endregion

        #region Public Methods

        public void UpdateData()
        {
            // Clearing first drops all items and their checked state before the list is rebuilt.
            base.ClearAllItems();

            foreach (string category in ListBuilder.Instance.getCategoryList())
            {
                // The first character is kept and the rest is lowercased, so "MOVIES" becomes
                // "Movies"; an empty category name would make Substring(0, 1) throw.
                this.Items.Add(new CategoryListBoxItem(category.Substring(0, 1) + category.Substring(1).ToLower(), Resources.ReportList));
            }
        }

        #endregion

        #endregion
    }
}
