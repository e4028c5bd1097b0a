namespace MediaBaseMobile.UI
{
    using Fluid.Controls;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// The catergories panel.
    /// </summary>
    public class CategoriesPanel : FluidPanel
    {
        #region Fields

        /// <summary>
        /// The header.
        /// </summary>
        private FluidHeader header = new FluidHeader();

        /// <summary>
        /// The list box.
        /// </summary>
        private CategoryListBox listBox = new CategoryListBox();

        /// <summary>
        /// The instance.
        /// </summary>
        private static CategoriesPanel instance;

        #endregion

        #region Methods

        #region Protected Methods

        /// <summary>
        /// Initializes the control.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();
            // The panel is a fixed 240x300 box anchored on all sides, and the child bounds below
            // are laid out against that size.
            this.Bounds = new Rectangle(0, 0, 240, 300);
            this.BackColor = Color.Green;
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            header.Bounds = new Rectangle(0, 0, 240, 32);
            // The list starts at y=32, right under the 32-high header, and takes the remaining 268
            // of the 300 height.
            listBox.Bounds = new Rectangle(0, 32, 240, 268);
            header.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            listBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            header.BackButton.Shape = ButtonShape.None;
            header.BackButton.Visible = true;
            header.BackButton.Text = "OK";
            header.Title = "Choose Categories";
            header.BackButton.Click += this.BackButton_Click;

            this.Controls.Add(header);
            this.Controls.Add(listBox);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the checked categories.
        /// </summary>
        public List<CategoryListBoxItem> Categories 
        {
            get { return listBox.Categories; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the Click event of the header.BackButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BackButton_Click(object sender, EventArgs e)
        {
            // Categories is rebuilt on every read, so the list builder gets only the items checked
            // at the moment OK is pressed.
            ListBuilder.Instance.AddCategories(Categories);
            this.Close();
        }

        #endregion

        #region Public Methods

        public static CategoriesPanel Instance
        {
            get
            {
                // Created on first access and then reused, so the same item list and checked state
                // come back each time the panel is shown.
                if (instance == null)
                {
                    instance = new CategoriesPanel();
                }
                return instance;
            }
        }

        /// <summary>
        /// Focus this instance.
        /// </summary>
        public override void Focus()
        {
            listBox.Focus();
        }

        internal void UpdateData()
        {
            // Rebuilds the list from the list builder, which drops any checked state.
            listBox.UpdateData();
        }

        #endregion

        #endregion

    }
}
