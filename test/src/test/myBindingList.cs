/*
 * NotifyList is a BindingList that sets Modified on each list change it is notified of, and raises
 * ModifyChanged whenever Modified becomes true. Items derived from NotifyItemBase that are added
 * get a back-reference to the list, so a later change to their data can mark the list modified.
 * PWNameValue exposes one entry of a FahrzeugData Values collection, selected by Name and shown
 * with a separate Title.
 */
using System;
using System.ComponentModel;


namespace test
{
    public class NotifyItemBase
    {
        private NotifyList list;

        public NotifyList List
        {
            get { return list; }
            set { this.list = value; }
        }

        /// <summary>
        /// Does nothing for an item that was never added to a NotifyList.
        /// </summary>
        public void Modify()
        {
            if (List != null)
                List.Modified = true;
        }
    }

    public class PWNameValue : NotifyItemBase
    {
        private FahrzeugData data;

        public PWNameValue(string title, string name, FahrzeugData data)
        {
            this.Name = name;
            this.data = data;
            this.Title = title;
        }

        public string Title
        {
            get { return title; }
            set { this.title = value; }
        }
        
        public string Name
        {
            get { return name; }
            set { this.name = value; }
        }

        public string Value
        {
            get { return data.Values[this.Name]; }
            set
            {
                // null and the empty string count as equal here. For example, replacing null with
                // "" returns early without writing or marking the list modified.
                if (value != data.Values[this.Name])
                {
                    if (String.IsNullOrEmpty(value) && String.IsNullOrEmpty(data.Values[this.Name]))
                        return;

                    data.Values[this.Name] = value;
                    this.Modify();
                }
            }
        }

        string title;
        string name;

    }


    public class NotifyList : BindingList<Object>
    {
        public bool Modified
        {
            get { return modified; }
            // Every assignment of true raises ModifyChanged again, even if it was already true.
            // Assigning false raises nothing.
            set { this.modified = value; if (modified) OnModified(); }
        }

        void OnModified()
        {
            if (ModifyChanged != null)
                ModifyChanged(this, EventArgs.Empty);
        }

        public event EventHandler ModifyChanged;

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
            switch (e.ListChangedType)
            {
                // Replacing an item by index reports ItemChanged, so that item does not get a list
                // back-reference. Only added items are attached.
                case ListChangedType.ItemChanged:
                    break;
                case ListChangedType.ItemAdded:
                    this.PrepareItem(this[e.NewIndex]);
                    break;
            }

            // Resets and removals also mark the list modified, for example the Clear in
            // FahrzeugeListBox.LoadData.
            this.Modified = true;
        }

        void PrepareItem(Object item)
        {
            NotifyItemBase nitem = item as NotifyItemBase;
            if (nitem != null)
                nitem.List = this;
        }

        bool modified;
    }
}
