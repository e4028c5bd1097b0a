using System.Collections.Generic;
using Fluid.Controls;
using TouchRC.Classes;
using TouchRC.Logic;
using TouchRC.Themes;
using TouchRC.Templates;
using System.Windows.Forms;

namespace TouchRC.ListBoxes
{
    public class ComputerListBox: TransparentListBox
    {
        /// <summary>
        /// Template that provides a container to which the <see cref="EditMode"/> is passed.
        /// This template is used by the <see cref="ComputerTemplate"/> instances to control
        /// the edit mode of each instance.
        /// </summary>
        private ComputerTemplate m_Template;

        public bool EditMode
        {
            set
            {
                //The setting of EditMode has to be forced, because
                //otherwise it may fail to update the binding of configuration panel values.
                if (m_Template.EditMode != value)
                {
                    m_Template.EditMode = true;//set it to the opposite value
                    m_Template.EditMode = value;//set it forced
                }
            }
        }

        List<ComputerListBoxItem> m_Computers;
        public List<ComputerListBoxItem> Computers
        {
            get { return m_Computers; }
            private set { m_Computers = value; }
        }

        public ComputerSelectionPanel ComputersPanel
        {
            // Null when there is no parent or the parent is not a ComputerSelectionPanel.
            get { return Parent as ComputerSelectionPanel; }
        }

        public ComputerListBoxItem Item
        {
            get
            {
                // Null when the item at the selected index is not a ComputerListBoxItem.
                return GetItem(SelectedItemIndex) as ComputerListBoxItem;
            }
        }

        protected override void InitControl()
        {
            base.InitControl();
            // Each row is one eighth taller than the base control height. For example, 40 gives 40
            // + 5 = 45.
            ItemHeight = AppSettings.BaseControlHeight + (AppSettings.BaseControlHeight / 8);

            m_Template = new ComputerTemplate();
            ItemTemplate = m_Template;
        }

        /// <summary>
        /// Reloads the list from ConfigSettings each time and reselects the first item, so any
        /// earlier selection is lost.
        /// </summary>
        internal void UpdateData()
        {
            Computers = ConfigSettings.GetComputers();
            DataSource = Computers;

            UpdateHeight();
            
            SelectFirstDataItem();
        }
    }
}
