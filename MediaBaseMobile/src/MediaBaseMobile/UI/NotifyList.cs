/*
 * A BindingList of objects that sets a Modified flag on every list change and raises ModifyChanged
 * each time the flag is set true, including on repeated changes. Added items that are
 * NotifyItemBase get a back-reference to this list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MediaBaseMobile.UI
{
    public class NotifyList : BindingList<object>
    {

        private bool modified;

        public bool Modified
        {
            get { return modified; }
            set
            {
                modified = value;
                if (modified) OnModified();
            }
        }

        public void Clear()
        {
            // ClearItems raises a Reset list change, so clearing also marks the list modified.
            this.ClearItems();
        }

        private void OnModified()
        {
            if (ModifyChanged != null) ModifyChanged(this, EventArgs.Empty);
        }

        public event EventHandler ModifyChanged;

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);

            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                   PrepareItem(this[e.NewIndex]);
                   break;
            }

            // Setting Modified to false raises nothing; only a true value fires ModifyChanged.
            Modified = true;
        }

        private void PrepareItem(object item)
        {
            NotifyItemBase notifyObject = item as NotifyItemBase;

            if (notifyObject != null)
            {
                notifyObject.List = this;
            }
        }
    }
}
