/*
 * Exposes one named entry of an EntryBase's DataContainer as an editable string Value with a
 * display Title. Writes go straight into the entry's shared dictionary, and Modify() is called
 * only on a real change.
 */
using System.Windows;
using MediaBase.BusinessObjects;

namespace MediaBaseMobile.UI
{
    public class PWNameValue : NotifyItemBase
    {
        #region Data Source
        EntryBase data;
        #endregion

        public PWNameValue(string title, string name, EntryBase data)
        {
            this.Name = name;
            this.data = data;
            this.Title = title;
        }
        #region Data Entry properties
        string title;
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Value
        {
            // The dictionary indexer throws if Name is not yet a key, so the container must
            // already hold it.
            get { return (string)data.DataContainer[Name]; }
            set 
            {
                if (value != (string)data.DataContainer[Name])
                {
                    // A null and an empty string count as equal here, so switching between them
                    // calls no Modify().
                    if (string.IsNullOrEmpty(value) && string.IsNullOrEmpty((string)data.DataContainer[Name]))
                        return;
                    data.DataContainer[Name] = value;
                    Modify();
                }
            }
        }
        #endregion
    }
} 
