/*
 * Defines the software entry type: construction fills DataContainer with empty values for a fixed
 * key set, which includes product key, license and system fields that Music does not have.
 */
namespace MediaBase.BusinessObjects
{
	using System;

	/// <summary>
	/// Summary description for Software.
	/// </summary>
	[Serializable]
	public class Software : EntryBase
	{
		public Software()
		{
			CreateDataContainer();
		}

		public override string getCategory()
				   {
					   // Same text as the software MediaCategory name in XmlManager.
					   return "Software";
				   }

		public void CreateDataContainer()
		{
			// Only keys added here can receive values from the XML loader; any other child element
			// of a Software item is skipped.
			DataContainer.Clear();
			DataContainer.Add("DataID",					string.Empty);
			DataContainer.Add("DataTitle",				string.Empty);
			DataContainer.Add("DataOriginalTitle",		string.Empty);
			DataContainer.Add("DataGenre",				string.Empty);
			DataContainer.Add("DataSummary",			string.Empty);
			DataContainer.Add("DataDeveloper",			string.Empty);
			DataContainer.Add("DataPublisher",			string.Empty);
			DataContainer.Add("DataYear",				string.Empty);
			DataContainer.Add("DataFormat",				string.Empty);
			DataContainer.Add("DataCountry",			string.Empty);
			DataContainer.Add("DataVersion",			string.Empty);
			DataContainer.Add("DataReleaseDate",		string.Empty);
			DataContainer.Add("DataMediaCount",			string.Empty);
			DataContainer.Add("DataLanguage",			string.Empty);
			DataContainer.Add("DataBuyDate",			string.Empty);
			DataContainer.Add("DataPrice",				string.Empty);
			DataContainer.Add("DataPosition",			string.Empty);
			DataContainer.Add("DataEAN",				string.Empty);
			// Backs the Product Key field that XmlManager lists in the software layout.
			DataContainer.Add("DataProductKey",			string.Empty);
			DataContainer.Add("DataBorrower",			string.Empty);
			DataContainer.Add("DataSystemReq",			string.Empty);
			DataContainer.Add("DataAddHardware",		string.Empty);
			DataContainer.Add("DataLicense",			string.Empty);
			DataContainer.Add("DataSystem",				string.Empty);
            DataContainer.Add("DataNotes", string.Empty);
            DataContainer.Add( "DataSeen", string.Empty);		
            DataContainer.Add("DataRating", string.Empty);
			DataContainer.Add("DataWebsite",			string.Empty);
		}

        public Software Clone()
        {
            // Shallow copy: reference-type fields stay shared with the original entry.
            return (Software)this.MemberwiseClone();
        }
	}
}
