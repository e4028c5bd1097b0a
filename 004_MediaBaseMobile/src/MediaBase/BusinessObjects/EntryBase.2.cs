namespace MediaBase.BusinessObjects
{
	using System;
	using System.Collections.Generic;
	using System.Resources;
	using MediaBaseMobile.UI;

	/// <summary>
	/// Summary description for EntryBase.
	/// </summary>
    [Serializable]
	public class EntryBase
	{
		/// <summary>
		/// Shared by all entries; it looks up the "MediaBaseMobile.Resource" resources in this
		/// assembly.
		/// </summary>
		public static ResourceManager rm = new ResourceManager("MediaBaseMobile.Resource", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// NonSerialized fields are skipped by binary serialization. After deserializing, Category
        /// is null and Visible is false, because field initializers do not run.
        /// </summary>
        [NonSerializedAttribute]
        public MediaCategory Category;

        [NonSerializedAttribute]
        public bool Visible = true;

		//file containing this entry
		private string dataFile;
		//can be synched
		private bool canSync;
		
	    //image to display in field window.
	    public byte[] ProductImageSmall;

        /// <summary>
        /// Each subclass's CreateDataContainer fills in the keys.
        /// </summary>
        public Dictionary<string, object> DataContainer = new Dictionary<string, object>();

		public string getDataFile()
		{
			return dataFile;
		}

        /// <summary>
        /// Empty and not virtual. Subclasses hide it, so a call through an EntryBase reference adds
        /// no keys.
        /// </summary>
        public void CreateDataContainer()
        {
        }

        public virtual string getCategory()
        {
            return "none";
        }

        public string DataTitle
        {
            get
            {
                // The indexer throws if "DataTitle" was never added. The "DataSonglist" fallback
                // applies only when the stored title is null or not a string, not when it is
                // empty, and only for types that have that key.
                string data = this.DataContainer["DataTitle"] as string;
                if ( data == null && this.DataContainer.ContainsKey( "DataSonglist" ))
                    data = this.DataContainer["DataSonglist"] as string;
                return data;
            }
            set
            {
                this.DataContainer["DataTitle"] = value;
            }
        }
	}
}
