using System;
using System.Collections.Generic;

using Fluid.Controls;

using TouchRC.Logic;
using TouchRC.BarManagers;
using TouchRC.Classes;
using TouchRC.Themes;
using TouchRC.Templates;
using TouchRC.MetadataCaching;

using Microsoft.Drawing;

namespace TouchRC.ListBoxes
{
    public class MetadataListBox : TransparentListBox
    {
        private MetadataTemplate m_Template;
        private List<IMediaName> m_Media;

        public List<IMediaName> Media
        {
            get { return m_Media; }
            set { m_Media = value; }
        }

        public IMediaName Item
        {
            get
            {
                return GetItem(this.SelectedItemIndex) as IMediaName;
            }
        }

        protected override void InitControl()
        {
            base.InitControl();
            // Rows are one eighth taller than the base control height, as in ComputerListBox.
            ItemHeight = AppSettings.BaseControlHeight + (AppSettings.BaseControlHeight / 8);

            m_Template = new MetadataTemplate();
            ItemTemplate = m_Template;
        }

        internal void UpdateData(List<IMediaName> media)
        {
            Media = media;
            DataSource = media;

            UpdateHeight();
            SelectFirstDataItem();
        }

        internal void InsertData(List<IMediaName> media)
        {
            // Media must already be set by UpdateData, or this throws. Every Name must be non-null
            // for the sort.
            Media.AddRange(media);

            // Sorts in place by the full name using culture-sensitive comparison.
            Media.Sort(delegate(IMediaName a, IMediaName b) { return a.Name.CompareTo(b.Name); });
        }

        /// <summary>
        /// Selects the item whose first character code, ignoring a leading "the ", is the lowest at
        /// or after the letter's, the first such in the list on a tie. Media is sorted by full name,
        /// so this does not rely on its order. If no item qualifies, the selection stays unchanged.
        /// </summary>
        public void ScrollToLetter(string letter)
        {
            int count = Media.Count;
            int found = -1;
            int foundValue = 0;
            for (int i = 0; i < count; i++)
            {
                int itemValue = GetAsciiFromString(Media[i].Name.ToLower());
                int letterValue = GetAsciiFromString(letter.ToLower());
                if (itemValue >= letterValue && (found < 0 || itemValue < foundValue))
                {
                    found = i;
                    foundValue = itemValue;
                }
            }
            if (found >= 0)
            {
                SelectedItemIndex = found;
                EnsureVisible(found);
            }
        }

        private int GetAsciiFromString(string value)
        {
            // Callers lowercase the text first, so "The " is stripped too. A bare "the" without a
            // trailing space is kept.
            if (value.StartsWith("the "))
            {
                value = value.Substring(4);
            }
            // Throws on an empty string, including a name that is exactly "the ". For example,
            // "the matrix" gives 109, the code for 'm'.
            char first = value[0];
            return Convert.ToInt32(first);
        }
    }
}
