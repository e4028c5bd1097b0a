/*
 * A list box that shows entries through EntryTemplate rows and, when a row is clicked, records the
 * entry at that index as SelectedEntry and raises EntrySelected so a host can react.
 */
using System;
using Fluid.Controls;
using Fluid.DataBinding;
using MediaBase.Data;
using MediaBase.BusinessObjects;
using MediaBase.Domain.Repositories;
using MediaBase.DomainJBL.Repositories;

namespace MediaBaseMobile.UI
{
	public class EntryListBox : ListBoxBase
	{
		#region fields
		private NotifyList entrys;
	    #endregion

		#region ctor
		protected override void InitControl()
		{
			base.InitControl();

			ItemTemplate = new EntryTemplate();
			ItemHeight = ItemTemplate.Height;
		}
		#endregion

		public NotifyList Entrys
		{
			get { return entrys; }
			set
			{
				// Only a new list reference rebinds DataSource.
				if (entrys != value)
				{
					entrys = value;
					DataSource = value;
				}
			}
		}

		protected override void OnItemClick(int index)
		{
			base.OnItemClick(index);
			// NavigateForward reads SelectedItemIndex, so it must be set first.
			SelectedItemIndex = index;
            NavigateForward();
		}

        public override bool NavigateForward()
        {
            // An item that is not an EntryBase yields null here; SelectedEntry is then cleared and
            // EntrySelected is not raised.
            EntryBase entry = entrys[SelectedItemIndex] as EntryBase;
            
            SelectedEntry = entry;

            if (entry != null)
            {
                if (EntrySelected != null)
                    EntrySelected(this, EventArgs.Empty);
            }
            return true;
        }

        public EntryBase SelectedEntry { get; private set; }

        public event EventHandler EntrySelected;

        public override void AddItem()
        {
        }
    }
}
