/*
 * Holds a category's identifier, display title, default and read-only flags, field definitions and
 * assigned entries. Entries change only through the internal Add and Remove, and Clone copies
 * identity and fields without entries.
 */
#region

using System.Collections.Generic;
using MediaBase.BusinessObjects;

#endregion

namespace MediaBaseMobile.UI
{
    public class MediaCategory : NotifyItemBase
    {
        private string name;
        private string title;
        private bool isDefault;
        private bool readOnly;
        private List<FieldInfo> fields = new List<FieldInfo>();
        internal List<EntryBase> entrys = new List<EntryBase>();
        public MediaCategory()
        {
            
        }

        /// <summary>
        /// Example: "Books" gives Name "books" and Title "Books"; a null name throws at ToLower.
        /// </summary>
        public MediaCategory(string name)
        {
            Name = name.ToLower();
            Title = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        public List<FieldInfo> Fields
        {
            get { return fields; }
        }

        /// <summary>
        /// Returns the live list, so later Add and Remove calls show through.
        /// </summary>
        public IEnumerable<EntryBase> Entrys
        {
            get { return entrys; }
        }

        public int EntryCount
        {
            get { return entrys.Count; }
        }

        /// <summary>
        /// Removes only the first match; an entry not in the list is ignored.
        /// </summary>
        internal void Remove(EntryBase entry)
        {
            entrys.Remove(entry);
        }

        /// <summary>
        /// There is no duplicate check, so adding an entry twice counts it twice in EntryCount.
        /// </summary>
        internal void Add(EntryBase entry)
        {
            entrys.Add(entry);
        }

        /// <summary>
        /// ReadOnly is not copied, and the copy gets its own field list, so later additions to
        /// either list stay separate.
        /// </summary>
        public MediaCategory Clone()
        {
            MediaCategory copy = new MediaCategory();
            copy.Name = Name;
            copy.IsDefault = IsDefault;
            copy.Title = Title;
            foreach (FieldInfo field in Fields)
            {
                copy.Fields.Add(field);
            }

            return copy;
        }
    }
}
