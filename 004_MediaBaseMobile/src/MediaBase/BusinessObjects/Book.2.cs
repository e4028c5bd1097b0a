namespace MediaBase.BusinessObjects
{
	using System;
	
	/// <summary>
	/// Summary description for Book.
	/// </summary>
	[Serializable]
	public class Book : EntryBase
	{
        public override string getCategory()
        {
            return "Books";
        }

		public Book()
		{
			CreateDataContainer();
		}
	
		/// <summary>
		/// This hides the empty EntryBase method, so only calls through a Book reference run it, as
		/// the constructor does. Clear first so a repeat call resets values rather than throwing on
		/// a duplicate key. Keys must match the XML element names. The books field list reads
		/// DataPageCount, DataEditor and DataIllustrator from here.
		/// </summary>
		public void CreateDataContainer()
		{
			DataContainer.Clear();
			DataContainer.Add("DataID",					string.Empty);
			DataContainer.Add("DataTitle",				string.Empty);
			DataContainer.Add("DataOriginalTitle",		string.Empty);
			DataContainer.Add("DataGenre",				string.Empty);
			DataContainer.Add("DataAuthor",				string.Empty);
			DataContainer.Add("DataCoverArtist",		string.Empty);
			DataContainer.Add("DataIllustrator",		string.Empty);
			DataContainer.Add("DataTranslator",			string.Empty);
			DataContainer.Add("DataEditor",				string.Empty);
			DataContainer.Add("DataPremiereDate",		string.Empty);
			DataContainer.Add("DataCountry",			string.Empty);
			DataContainer.Add("DataPublisher",			string.Empty);
			DataContainer.Add("DataYear",				string.Empty);
			DataContainer.Add("DataPageCount",			string.Empty);
			DataContainer.Add("DataFormat",				string.Empty);
			DataContainer.Add("DataVersion",			string.Empty);
			DataContainer.Add("DataReleaseDate",		string.Empty);
			DataContainer.Add("DataMediaCount",			string.Empty);
			DataContainer.Add("DataLanguage",			string.Empty);
			DataContainer.Add("DataPrintSource",		string.Empty);
			DataContainer.Add("DataSeries",				string.Empty);
			DataContainer.Add("DataBuyDate",			string.Empty);
			DataContainer.Add("DataPrice",				string.Empty);
			DataContainer.Add("DataPosition",			string.Empty);
			DataContainer.Add("DataEAN",				string.Empty);
			DataContainer.Add("DataISBN",				string.Empty);
			DataContainer.Add("DataSummary",			string.Empty);
			DataContainer.Add("DataBorrower",			string.Empty);
			DataContainer.Add("DataNotes",				string.Empty);
			DataContainer.Add("DataSeen",				string.Empty);
			DataContainer.Add("DataWebsite",			string.Empty);
		}

        /// <summary>
        /// Shallow copy: DataContainer and ProductImageSmall are shared with the original, so edits
        /// made through either object appear in both.
        /// </summary>
        public Book Clone()
        {
            return (Book)this.MemberwiseClone();
        }
	}
}
