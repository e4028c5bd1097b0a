namespace MediaBaseMobile.UI
{
    using System;
    using System.Collections.Generic;
    using Fluid.Controls;
    using MediaBase.BusinessObjects;

    /// <summary>
    /// Joins the catalog that XmlManager reads to the lists the pages show: the categories, the
    /// entries of one category and the fields of one entry. A change to a list handed out with
    /// notify set marks the builder modified.
    /// </summary>
    public class ListBuilder
    {
        private XmlManager manager;
        private NotifyList categories = new NotifyList();
        private NotifyList entrys;
        private MediaCategory entrysCategory;
        private bool modified;
        private bool filling;

        public ListBuilder(XmlManager manager)
        {
            this.manager = manager;
            foreach (object category in manager.Categories)
                categories.Add(category);
        }

        public static ListBuilder Instance { get; set; }

        public NotifyList Categories
        {
            get { return categories; }
        }

        public bool Modified
        {
            get { return modified; }
            set
            {
                if (modified != value)
                {
                    modified = value;
                    if (ModifiedChanged != null) ModifiedChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ModifiedChanged;

        /// <summary>
        /// Empties the catalog, since XmlManager.load adds to what is already loaded.
        /// </summary>
        public void Clear()
        {
            manager.EntryList.Clear();
            foreach (MediaCategory category in manager.Categories)
                category.entrys.Clear();
        }

        public bool load(string filename)
        {
            return manager.load(filename);
        }

        /// <summary>
        /// The entries of a category, in load order. This list is the one Filter narrows.
        /// </summary>
        public NotifyList GetEntrys(MediaCategory category, bool notify)
        {
            entrysCategory = category;
            entrys = NewList(notify);
            Filter(string.Empty);
            return entrys;
        }

        /// <summary>
        /// One PWNameValue for each field of the entry's category; a separator becomes a heading
        /// over the fields after it.
        /// </summary>
        public NotifyList GetDetails(EntryBase entry, bool notify)
        {
            NotifyList details = NewList(notify);
            filling = true;
            foreach (FieldInfo field in entry.Category.Fields)
            {
                if (field.Type == FieldType.Separator)
                    details.Add(new GroupHeader(field.Title));
                else
                    details.Add(new PWNameValue(field.Title, field.Name, entry));
            }
            details.Modified = filling = false;
            return details;
        }

        /// <summary>
        /// Refills the last list from GetEntrys with the entries whose title contains the text,
        /// ignoring case; an empty text gives them all.
        /// </summary>
        public void Filter(string text)
        {
            filling = true;
            entrys.Clear();
            foreach (EntryBase entry in entrysCategory.Entrys)
            {
                if (entry.Title.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    entrys.Add(entry);
            }
            entrys.Modified = filling = false;
        }

        private NotifyList NewList(bool notify)
        {
            NotifyList list = new NotifyList();
            if (notify) list.ModifyChanged += list_ModifyChanged;
            return list;
        }

        private void list_ModifyChanged(object sender, EventArgs e)
        {
            // Filling a list is no change to the catalog.
            if (!filling) Modified = true;
        }

        /// <summary>
        /// The five categories of the catalog, those already shown marked as used.
        /// </summary>
        public List<CategoryListBoxItem> DefaultCategories
        {
            get
            {
                List<CategoryListBoxItem> items = new List<CategoryListBoxItem>();
                foreach (MediaCategory category in manager.Categories)
                {
                    CategoryListBoxItem item = new CategoryListBoxItem();
                    item.Category = category;
                    item.IsUsed = categories.Contains(category);
                    items.Add(item);
                }
                return items;
            }
        }

        public void AddCategory(MediaCategory category)
        {
            categories.Add(category);
        }

        public void AddCategories(List<CategoryListBoxItem> items)
        {
            foreach (CategoryListBoxItem item in items)
            {
                if (item.IsUsed && !categories.Contains(item.Category))
                    AddCategory(item.Category);
            }
        }
    }
}
