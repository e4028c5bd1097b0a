/*
 * Draws one category row: a bold title, an optional entry count on the right, a small round "-"
 * button in edit mode for categories that are not read-only, and a "Delete" confirm button.
 * Deleting takes two steps. The "-" button selects its row and stores its index in DeleteIndex,
 * and binding then shows the confirm button only on that row. The confirm button clears
 * DeleteIndex and removes the item from the parent CategoriesListBox's Categories. Leaving edit
 * mode resets DeleteIndex to -1, and LayoutTemplate places the label just after the delete button.
 */
using System;
using Fluid.Controls;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MediaBaseMobile.UI
{
    public class CategoryTemplate : FluidTemplate
    {
        #region Fields
        private FluidLabel label;
        private FluidButton deleteBtn;
        private FluidButton confirmDeleteBtn;
        
        private FluidLabel countLabel;

        private bool editMode;
        
        /// <summary>
        /// -1 means no row is waiting for confirmation; any other value is the index of that row.
        /// </summary>
        private int deleteIndex = -1;
        #endregion

        public CategoryTemplate() { }

        public CategoryTemplate(bool showCounter)
        {
            ShowCounter = showCounter;
        }

        #region Control Overrides
        
        protected override void InitControl()
        {
            base.InitControl();

            ShowCounter = true;
            // This matches the field's starting value of 100, so the setter's change check skips
            // LayoutTemplate; a different value here would run the layout before deleteBtn and
            // label are created.
            ButtonStretch = 100;

            Font buttonFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);

            this.Bounds = new Rectangle(0, 0, 240, 50);

            label = new FluidLabel("", 8, 0, 224, 50);
            label.LineAlignment = StringAlignment.Center;
            label.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label.Font = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);

            this.Controls.Add(label);

            deleteBtn = new FluidButton("-", 4, 7, 20, 20);
            deleteBtn.ButtonSize = new Size(20, 20);
            deleteBtn.Shape = Fluid.Controls.ButtonShape.Ellipse;
            
            deleteBtn.BackColor = Color.DarkRed;
            deleteBtn.ForeColor = Color.White;
            deleteBtn.Font = buttonFont;
            deleteBtn.Click += new EventHandler(deleteBtn_Click);
            deleteBtn.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            deleteBtn.Visible = false;
            this.Controls.Add(deleteBtn);
            

            // The count label exists only when ShowCounter is true at this point, and every later
            // use of countLabel sits behind the same check.
            if (ShowCounter)
            {
                countLabel = new FluidLabel("", 200, 4, 36, 42);
                countLabel.Alignment = StringAlignment.Far;
                countLabel.LineAlignment = StringAlignment.Center;
                countLabel.ForeColor = Theme.Current.ListSecondaryForeColor;
                countLabel.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
                countLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
                this.Controls.Add(countLabel);
            }

            confirmDeleteBtn = new FluidButton("Delete", 186, 4, 50, 42);
            confirmDeleteBtn.ButtonSize = new Size(50, 24);
            confirmDeleteBtn.BackColor = Color.Red;
            confirmDeleteBtn.ForeColor = Color.White;
            confirmDeleteBtn.Font = buttonFont;
            confirmDeleteBtn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            confirmDeleteBtn.Click += new EventHandler(confirmDeleteBtn_Click);
            confirmDeleteBtn.Visible = false;
            this.Controls.Add(confirmDeleteBtn);

                       
        }

        #endregion

        #region Properties
        private CategoriesListBox ListBox { get { return Parent as CategoriesListBox; } }
        public int DeleteIndex
        {
            get { return deleteIndex; }
            set
            {
                // Example: changing from 2 to 5 repaints row 2, then row 5, then the whole list;
                // setting the same value does nothing.
                if (deleteIndex != value)
                {
                    if (deleteIndex >= 0) ListBox.Invalidate(ListBox.GetItemBounds(deleteIndex));
                    
                    deleteIndex = value;

                    if (value >= 0) ListBox.Invalidate(ListBox.GetItemBounds(deleteIndex));

                    ListBox.Invalidate();
                }
            }
        }

        private void confirmDeleteBtn_Click(object sender, EventArgs e)
        {
            // The index is read first because the reset overwrites it. Resetting before RemoveAt
            // lets the setter repaint the row while that index still names it in the list.
            int index = DeleteIndex;
            DeleteIndex = -1;
            ListBox.Categories.RemoveAt(index);
        }


        public bool ShowCounter { get; set; }

        #endregion
        #region Event Interceptors
        
        private void deleteBtn_Click(object sender, EventArgs e)
        {
            // Selecting the row first makes it the current item before the confirm button is shown
            // on it.
            int index = ItemIndex;

            ListBox.SelectedItemIndex = index;
            DeleteIndex = index;
        }
        protected override void OnBindValue(object value)
        {  
            MediaCategory category = value as MediaCategory;
                      
            // Any other value, including null, only blanks the title; the count and the buttons
            // keep what the previous bind set.
            if (category != null)
            {
                LayoutTemplate(category);
                label.Text = category.Title;

                if (ShowCounter)
                {
                    // A count of zero grays the title; any other count sets Color.Empty on it.
                    label.ForeColor = (category.EntryCount == 0) ?
                        Theme.Current.GrayTextColor : Color.Empty;

                    countLabel.Text = category.EntryCount.ToString();
                    // The DeleteIndex >= 0 test keeps the -1 "none" value from ever matching a
                    // row. This visibility is refreshed only when ShowCounter is true.
                    confirmDeleteBtn.Visible = DeleteIndex >= 0 && ItemIndex == DeleteIndex;
                }                
            }
            else
            {
                label.Text = "";
            }

        }

        public CategoriesListBox CategoriesListBox { get { return Parent as CategoriesListBox; } }
        protected override void OnItemUpdate(object value)
        {
            base.OnItemUpdate(value);
            // Update Forecolor for the count
            if (ShowCounter)
            {
                // Compared per row, so only the selected row gets the selected secondary colour.
                bool selected = CategoriesListBox.SelectedItemIndex == ItemIndex;
                countLabel.ForeColor = (selected) ?
                    Theme.Current.ListSecondarySelectedForeColor : Theme.Current.ListSecondaryForeColor;
            }
        }


        private void LayoutTemplate(MediaCategory category)
        {
           
            // Unlike the parameterless LayoutTemplate, this also hides the button for read-only
            // categories. OnBindValue runs it on every bind, so the per-category rule overrides
            // the edit-mode setting.
            if (category != null)
                deleteBtn.Visible = editMode && !category.ReadOnly;
                
        }
        #endregion
        #region Edit mode
        public bool EditMode
        {
            get { return editMode; }
            set
            {
                // Only a real change runs OnEditModeChanged, so setting the same value neither
                // relays out the row nor clears a pending delete.
                if (editMode != value)
                {
                    editMode = value;
                    OnEditModeChanged();
                }
            }
        }

        private int buttonStretch = 100;

        public int ButtonStretch
        {
            get { return buttonStretch; }
            set
            {
                if (buttonStretch != value)
                {
                    buttonStretch = value;
                    LayoutTemplate();
                }
            }
        }

        private void OnEditModeChanged()
        {
            // Leaving edit mode drops any pending delete, so no confirm button stays on a row once
            // the delete buttons are hidden.
            if (!editMode) DeleteIndex = -1;
            LayoutTemplate();
        }

        private void LayoutTemplate()
        {
            this.BeginInit();

            deleteBtn.Visible = editMode;
            
            int w = this.Width;
            int h = this.Height;
            int space = this.ScaleX(8);

            // Width is buttonStretch percent of 20 scaled pixels, and multiplying before dividing
            // keeps precision. Example: stretch 100 with ScaleX(20) = 20 gives 20, stretch 50
            // gives 10, and 75 on 30 gives 22 after integer truncation.
            if (editMode) deleteBtn.Width = buttonStretch * this.ScaleX(20) / 100;
            int buttonWidth = (editMode) ? deleteBtn.Width : 0;
            

            // Example: in edit mode with a 20-pixel button and ScaleX(8) = 8, the label starts at
            // 28 and spans w - 28; outside edit mode it starts at 8.
            int labelx = buttonWidth + space;



            label.Bounds = new Rectangle(labelx, 0, w - labelx, h);

            this.EndInit();
        }
        #endregion
    }
}
