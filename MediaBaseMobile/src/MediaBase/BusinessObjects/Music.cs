/*
 * Defines the music entry type: its constructor fills the inherited DataContainer with a fixed set
 * of keys, each starting as an empty string, and loaders later overwrite only keys that already
 * exist there.
 */
namespace MediaBase.BusinessObjects
{
	using System;

	/// <summary>
	/// Summary description for Music.
	/// </summary>
	[Serializable]
	public class Music : EntryBase
	{
        public override string getCategory()
        {
            // Same text as the name of the music MediaCategory built in XmlManager.
            return "Music";
        }

		public Music()
		{
			// The keys must exist before loading, because XmlManager.loadEntry writes only to keys
			// that ContainsKey already finds.
			CreateDataContainer();
		}
		
		public void CreateDataContainer()
		{
			// Clearing first means a repeated call resets every value to empty instead of adding
			// the same keys a second time.
			DataContainer.Clear();
			DataContainer.Add("DataID",					string.Empty);
			DataContainer.Add("DataTitle",				string.Empty);
			DataContainer.Add("DataOriginalTitle",		string.Empty);
			DataContainer.Add("DataGenre",				string.Empty);
			DataContainer.Add("DataArtist",				string.Empty);
			DataContainer.Add("DataSummary",			string.Empty);
			DataContainer.Add("DataCountry",			string.Empty);
			DataContainer.Add("DataLabel",				string.Empty);
			DataContainer.Add("DataSonglist",			string.Empty);
			DataContainer.Add("DataYear",				string.Empty);
			DataContainer.Add("DataFormat",				string.Empty);
			DataContainer.Add("DataLength",				string.Empty);
			DataContainer.Add("DataVersion",			string.Empty);
			DataContainer.Add("DataReleaseDate",		string.Empty);
			DataContainer.Add("DataMediaCount",			string.Empty);
			DataContainer.Add("DataLanguage",			string.Empty);
			DataContainer.Add("DataBuyDate",			string.Empty);
			DataContainer.Add("DataPrice",				string.Empty);
			DataContainer.Add("DataPosition",			string.Empty);
			DataContainer.Add("DataEAN",				string.Empty);
			DataContainer.Add("DataBorrower",			string.Empty);
			DataContainer.Add("DataComposer",			string.Empty);
			DataContainer.Add("DataProducer",			string.Empty);
			DataContainer.Add("DataMixer",				string.Empty);
            DataContainer.Add("DataNotes", string.Empty);
            DataContainer.Add( "DataSeen", string.Empty);		
            DataContainer.Add("DataRating", string.Empty);
			DataContainer.Add("DataWebsite",			string.Empty);
		}

        public Music Clone()
        {
            // MemberwiseClone makes a shallow copy, so reference-type fields are shared between
            // the clone and this entry, not duplicated.
            return (Music)this.MemberwiseClone();
        }
    }
}
