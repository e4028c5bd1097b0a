namespace MediaBase.BusinessObjects
{
	using System;
	using System.Resources;
	using MediaBaseMobile.UI;

	/// <summary>
	/// Summary description for Movie.
	/// </summary>
	[Serializable]
	public class Movie : EntryBase
	{
        public override string getCategory()
                  {
                      return "Movies";
                  }
		
        public Movie()
		{
			CreateDataContainer();
		}
		
		/// <summary>
		/// This hides the empty EntryBase method, so only calls through a Movie reference, such as
		/// the constructor's, run it. Clear comes first so a second call resets all values instead
		/// of throwing on a duplicate key. Keys must match the XML element names, and the movie
		/// field list reads DataDirector, DataActors and DataStudio from here.
		/// </summary>
		public void CreateDataContainer()
		{
			DataContainer.Clear();
			DataContainer.Add("DataID",					string.Empty);
			DataContainer.Add("DataTitle",				string.Empty);
			DataContainer.Add("DataOriginalTitle",		string.Empty);
			DataContainer.Add("DataGenre",				string.Empty);
			DataContainer.Add("DataDirector",			string.Empty);
			DataContainer.Add("DataActors",				string.Empty);
			DataContainer.Add("DataSummary",			string.Empty);
			DataContainer.Add("DataCountry",			string.Empty);
			DataContainer.Add("DataLength",				string.Empty);
			DataContainer.Add("DataAspectratio",		string.Empty);
			DataContainer.Add("DataStudio",				string.Empty);
			DataContainer.Add("DataSoundmix",			string.Empty);
			DataContainer.Add("DataColorFormat",		string.Empty);
			DataContainer.Add("DataYear",				string.Empty);
			DataContainer.Add("DataFormat",				string.Empty);
			DataContainer.Add("DataRating",				string.Empty);
			DataContainer.Add("DataVersion",			string.Empty);
			DataContainer.Add("DataReleaseDate",		string.Empty);
			DataContainer.Add("DataMediaCount",			string.Empty);
			DataContainer.Add("DataLanguage",			string.Empty);
			DataContainer.Add("DataDistribution",		string.Empty);
			DataContainer.Add("DataSeries",				string.Empty);
			DataContainer.Add("DataBuyDate",			string.Empty);
			DataContainer.Add("DataPrice",				string.Empty);
			DataContainer.Add("DataPosition",			string.Empty);
			DataContainer.Add("DataEAN",				string.Empty);
			DataContainer.Add("DataBackTitle",			string.Empty);
			DataContainer.Add("DataBorrower",			string.Empty);
			DataContainer.Add("DataNotes",				string.Empty);
			DataContainer.Add("DataSeen",				string.Empty);
			DataContainer.Add("DataWebsite",			string.Empty);
            DataContainer.Add("DataAwards",				string.Empty);
		}

        /// <summary>
        /// Shallow copy: the clone shares DataContainer and ProductImageSmall with the original, so
        /// edits through either one show in both.
        /// </summary>
        public Movie Clone()
        {
            return (Movie)this.MemberwiseClone();
        }
	}
}
