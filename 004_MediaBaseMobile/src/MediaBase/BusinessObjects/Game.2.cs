namespace MediaBase.BusinessObjects
{
	using System;

	/// <summary>
	/// Summary description for Game.
	/// </summary>
	[Serializable]
	public class Game : EntryBase
	{
        public override string getCategory()
                  {
                      return "Games";
                  }

		public Game()
		{
			CreateDataContainer();
		}
		
		/// <summary>
		/// This hides the empty EntryBase method, so only calls through a Game reference run it;
		/// the constructor makes such a call. Clear first so a repeat call resets values instead of
		/// throwing on a duplicate key. Keys must match the XML element names. The games field list
		/// depends on DataSystem and DataProductKey being present here.
		/// </summary>
		public void CreateDataContainer()
		{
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
			DataContainer.Add("DataBorrower",			string.Empty);
			DataContainer.Add("DataProductKey",			string.Empty);
			DataContainer.Add("DataSystemReq",			string.Empty);
			DataContainer.Add("DataAddHardware",		string.Empty);
			DataContainer.Add("DataPlayers",			string.Empty);
			DataContainer.Add("DataKeyboard",			string.Empty);
			DataContainer.Add("DataJoystick",			string.Empty);
			DataContainer.Add("DataMouse",				string.Empty);
			DataContainer.Add("DataGamepad",			string.Empty);
			DataContainer.Add("DataSystem",				string.Empty);
            DataContainer.Add("DataNotes", string.Empty);
            DataContainer.Add( "DataSeen", string.Empty);		
            DataContainer.Add("DataRating", string.Empty);
			DataContainer.Add("DataWebsite",			string.Empty);
            DataContainer.Add("DataLAN", string.Empty);
            DataContainer.Add("DataInternet", string.Empty);
      
		}

        /// <summary>
        /// MemberwiseClone copies only references. The clone and the original share one
        /// DataContainer and one image array, so a change to either is seen by both.
        /// </summary>
        public Game Clone()
        {
            return (Game)this.MemberwiseClone();
        }
	}
}
