/*
 * A three-page navigation panel that drills down from categories to a category's entries and then
 * to one entry's details. Picking a category loads its entries through ListBuilder and moves
 * forward, and picking an entry loads its details and moves forward again. When navigating back,
 * BeforeNavigate checks whether the list one level deeper was marked Modified. If it was, the
 * panel reloads and reselects the remembered category or entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Fluid.Controls;
using System.Windows.Forms;
using MediaBase.BusinessObjects;
using MediaBase.Domain;
using System.Xml.Serialization;
using Fluid;
using Fluid.DataBinding;
using MediaBase.Domain.Repositories;

namespace MediaBaseMobile.UI
{
	public class Pages : NavigationPanel
	{
		#region fields
		public FluidButton editCategoryBtn;
        private EntryBase entryToRemove;
		/// <summary>
		/// Static, so this list box is shared by every Pages instance; the last InitControl to run
		/// sets it.
		/// </summary>
		public static CategoriesListBox categoriesListBox;

		private EntryListBox entrysListBox;
		private DetailListBox detailListBox;

        private EntryBase selectedEntry;
        private MediaCategory selectedCategory;

        private PageControl categoriesPage;
        private PageControl entrysPage;
        private PageControl detailPage;
		#endregion

		#region ctor

		protected override void InitControl()
		{
			base.InitControl();

			BackColor = System.Drawing.Color.Empty; 

            categoriesPage = new PageControl("Categories");
            entrysPage = new PageControl("Category");
            detailPage = new PageControl("Details");

			categoriesPage.Control = new CategoriesListBox();
			entrysPage.Control = new EntryListBox();
			detailPage.Control = new DetailListBox();

			Image plusImage = MediaBaseMobile.Properties.Resources.plus;
			Image minusImage = MediaBaseMobile.Properties.Resources.minus;

			Pages.Add(categoriesPage);
			Pages.Add(entrysPage);
			Pages.Add(detailPage);
			// Start on the categories page; indexes follow the Add order: 0 categories, 1 entries,
			// 2 details.
			SelectedIndex = 0;

			categoriesListBox = (categoriesPage.Control as CategoriesListBox);
            entrysListBox = entrysPage.Control as EntryListBox;
            detailListBox = detailPage.Control as DetailListBox;

			categoriesListBox.CategorySelected += new EventHandler(categoriesListBox_CategorySelected);
			entrysListBox.EntrySelected += new EventHandler(entrysListBox_EntrySelected);
		}
		#endregion
		#region props

		public NotifyList Categories
		{
			get { return categoriesListBox.Categories; }
		}

		public NotifyList Entrys
		{
			get { return entrysListBox.Entrys; }
		}


		#endregion

		#region methods

		private void editCategoryBtn_Click(object sender, EventArgs e)
		{
            categoriesListBox.EditMode = !categoriesListBox.EditMode;
        }

		private void delEntryButton_Click(object sender, EventArgs e)
		{
            entryToRemove = entrysListBox.SelectedEntry;
            // Nothing is asked when no entry has been selected yet.
            if (entryToRemove != null)
            {
                MessageDialog dialog = new MessageDialog();

                dialog.Message = "Delete Entry?";
                dialog.ShowModal();
            }
		}

		private void newEntryButton_Click(object sender, EventArgs e)
		{
            NavigateForward();
		}

        public void NavigateForward()
        {
            MediaCategory category = categoriesListBox.SelectedCategory;
        }
		#endregion

		#region event handler

		private void entrysListBox_EntrySelected(object sender, EventArgs e)
		{ 
            // Remembered so CheckEntrysList can reselect this entry after the entry list is
            // rebuilt.
            selectedEntry = entrysListBox.SelectedEntry;
            UpdateDetails();
		}

        void UpdateDetails()
        {
            EntryBase entry = entrysListBox.SelectedEntry;

            if (entry != null)
            {
                detailPage.Title = entry.Title;
                // Title and details are set before Forward so the detail page arrives filled.
                detailListBox.Details = ListBuilder.Instance.GetDetails(entry, true);
                this.Forward();
            }
        }

		private void categoriesListBox_CategorySelected(object sender, EventArgs e)
		{
            selectedCategory = categoriesListBox.SelectedCategory;
            // Moves forward only when a category was selected and its entries were loaded;
            // otherwise the panel stays on page 0.
            if (UpdateEntrys())
                this.Forward();
		}

        /// <summary>
        /// Like UpdateEntrys but returns the list instead of binding it, passing false to
        /// GetEntrys; returns null when no category is selected.
        /// </summary>
        private NotifyList GetEntryList()
        {
            MediaCategory category = categoriesListBox.SelectedCategory;
            if (category != null)
            {
                entrysPage.Title = category.Title;
                return ListBuilder.Instance.GetEntrys(category, false);
            }
            return null;
        }

        protected override void BeforeNavigate(int index, bool back)
        {
            base.BeforeNavigate(index, back);
            // Forward navigation triggers no refresh; only going back rechecks lists for changes.
            if (back)
            {
                switch (index)
                {
                    case 0:
                        CheckCategoriesList();
                        break;
                    case 1:
                        CheckEntrysList();
                        break;
                    case 2:
                        CheckDetailsList();
                        break;
                }
            }
        }

        private void CheckCategoriesList()
        {
            if (entrysListBox.Entrys.Modified)
            {
                // Clearing the flag first makes this refresh run once per marked change.
                entrysListBox.Entrys.Modified = false;
                UpdateCategories();
                // IndexOf locates the remembered category in the current Categories list, and
                // EnsureVisible scrolls to that row.
                if(selectedCategory != null)
                    categoriesListBox.SelectedItemIndex = categoriesListBox.Categories.IndexOf(selectedCategory);

                categoriesListBox.EnsureVisible(categoriesListBox.SelectedItemIndex);
            }
        }

        private void UpdateCategories()
        {
        }

        private void CheckDetailsList()
        {
        }

        private bool UpdateEntrys()
        {
            // Returns false without touching the entry list when no category is selected;
            // otherwise the page title and the bound list are replaced.
            MediaCategory category = categoriesListBox.SelectedCategory;
            if (category != null)
            {
                entrysPage.Title = category.Title;
                entrysListBox.Entrys = ListBuilder.Instance.GetEntrys(category, true);
                return true;
            }
            return false;
        }

        private void CheckEntrysList()
        {
            // Same pattern one level down: a Modified details list reloads the entries and
            // reselects the remembered entry.
            if (detailListBox.Details.Modified)
            {
                detailListBox.Details.Modified = false;
                UpdateEntrys();
                if (selectedEntry != null)
                {
                    entrysListBox.SelectedItemIndex = entrysListBox.Entrys.IndexOf(selectedEntry);
                    entrysListBox.EnsureVisible(entrysListBox.SelectedItemIndex);
                }
            }
        }

		#endregion

		/// <summary>
		/// Exposes the static categories list box's edit mode; the edit button handler toggles the
		/// same flag.
		/// </summary>
		public bool CategoryEdit
		{
			get { return categoriesListBox.EditMode; }
			set { categoriesListBox.EditMode = value; }
		}


		internal void ShowSearchPanel()
		{
			new SearchPanel().ShowModal(ShowTransition.Slide);
		}


		internal void ShowInfoPanel()
		{
			new InfoPanel().ShowModal(ShowTransition.Slide);
		}
	}
}
