/*
 * Describes a game entry as a set of string fields, each stored under a key in the DataContainer
 * inherited from EntryBase. The constructor fills that container with every game key, each set to
 * an empty string, so a read by key finds a value from the start. getCategory reports the fixed
 * name "Games", and Clone makes a shallow copy through MemberwiseClone.
 */
using System;
using MediaBase.Interfaces;

namespace MediaBase.BusinessObjects
{
    [Serializable()]
    public class Game : EntryBase
    {
        public Game()
        {
            // Every new Game starts with the full key set and no data before any caller writes
            // values.
            this.CreateDataContainer();
        }

        public override string getCategory()
        {
            return "Games";
        }

        public void CreateDataContainer()
        {
            // Clearing first makes a repeated call reset the container to these keys with empty
            // values, instead of adding the same keys again to what is already there.
            this.DataContainer.Clear();
            this.DataContainer.Add("DataID", string.Empty);
            this.DataContainer.Add("DataTitle", string.Empty);
            this.DataContainer.Add("DataOriginalTitle", string.Empty);
            this.DataContainer.Add("DataGenre", string.Empty);
            this.DataContainer.Add("DataSummary", string.Empty);
            this.DataContainer.Add("DataDeveloper", string.Empty);
            this.DataContainer.Add("DataPublisher", string.Empty);
            this.DataContainer.Add("DataYear", string.Empty);
            this.DataContainer.Add("DataFormat", string.Empty);
            this.DataContainer.Add("DataCountry", string.Empty);
            this.DataContainer.Add("DataVersion", string.Empty);
            this.DataContainer.Add("DataReleaseDate", string.Empty);
            this.DataContainer.Add("DataMediaCount", string.Empty);
            this.DataContainer.Add("DataLanguage", string.Empty);
            this.DataContainer.Add("DataGovRating", string.Empty);
            this.DataContainer.Add("DataIndexed", string.Empty);
            this.DataContainer.Add("DataBuyDate", string.Empty);
            this.DataContainer.Add("DataPrice", string.Empty);
            this.DataContainer.Add("DataPosition", string.Empty);
            this.DataContainer.Add("DataEAN", string.Empty);
            this.DataContainer.Add("DataProductKey", string.Empty);
            this.DataContainer.Add("DataBorrower", string.Empty);
            this.DataContainer.Add("DataNotes", string.Empty);
            this.DataContainer.Add("DataSeen", string.Empty);
            this.DataContainer.Add("DataRating", string.Empty);
            this.DataContainer.Add("DataCompleted", string.Empty);
            this.DataContainer.Add("DataHighScore", string.Empty);
            this.DataContainer.Add("DataPlayer", string.Empty);
            this.DataContainer.Add("DataSystemReq", string.Empty);
            this.DataContainer.Add("DataAddHardware", string.Empty);
            this.DataContainer.Add("DataDifficulty", string.Empty);
            this.DataContainer.Add("DataCheats", string.Empty);
            // EntryTemplate reads this key as the secondary line under a game's title in the entry
            // list.
            this.DataContainer.Add("DataSystem", string.Empty);
            this.DataContainer.Add("DataTrailer", string.Empty);
            this.DataContainer.Add("DataWebsite", string.Empty);
            this.DataContainer.Add("DataPlayers", string.Empty);
            this.DataContainer.Add("DataKeyboard", string.Empty);
            this.DataContainer.Add("DataJoystick", string.Empty);
            this.DataContainer.Add("DataMouse", string.Empty);
            this.DataContainer.Add("DataGamepad", string.Empty);
            this.DataContainer.Add("DataLAN", string.Empty);
            this.DataContainer.Add("DataInternet", string.Empty);
        }



        #region Clone

        public Game Clone()
        {
            // MemberwiseClone copies the object field by field. Value fields are duplicated, but
            // reference-type fields point at the same objects in both the original and the clone.
            // So if DataContainer is held in such a field, edits to its values made through the
            // clone also show in the original.
            return (Game)this.MemberwiseClone(); 
            
        }

        #endregion
    }
}
