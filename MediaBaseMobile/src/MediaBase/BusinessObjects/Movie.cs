/*
 * Defines the movie kind of catalog entry: it reports the category "Movies" and seeds a fixed set
 * of empty text fields. It works the same way as Book but has its own key list, with movie fields
 * such as actors, director, subtitles, regional code and trailer. Construction runs the EntryBase
 * constructor first and then CreateDataContainer.
 */
namespace MediaBase.BusinessObjects
{
    using System;

    [Serializable]
    public class Movie: EntryBase
    {
        public override string getCategory() { return "Movies"; }
        /// <summary>
        /// The fields are seeded only after base() returns, because CreateDataContainer uses
        /// DataContainer right away.
        /// </summary>
        public Movie() : base() { CreateDataContainer(); }

        public override void CreateDataContainer()
        {
            // Emptying the container before adding keys means calling this again restores a blank
            // movie instead of stacking keys onto the existing set.
            this.DataContainer.Clear();
            // Each key is created with string.Empty, so every movie field exists from the start
            // even before any data is loaded into it.
            this.DataContainer.Add("DataID", string.Empty);
            this.DataContainer.Add("DataTitle", string.Empty);
            this.DataContainer.Add("DataOriginalTitle", string.Empty);
            this.DataContainer.Add("DataGenre", string.Empty);
            this.DataContainer.Add("DataActors", string.Empty);
            this.DataContainer.Add("DataDirector", string.Empty);
            this.DataContainer.Add("DataSummary", string.Empty);
            this.DataContainer.Add("DataStudio", string.Empty);
            this.DataContainer.Add("DataYear", string.Empty);
            this.DataContainer.Add("DataAudioformats", string.Empty);
            this.DataContainer.Add("DataSubtitles", string.Empty);
            this.DataContainer.Add("DataFormat", string.Empty);
            this.DataContainer.Add("DataLength", string.Empty);
            this.DataContainer.Add("DataAspectRatio", string.Empty);
            this.DataContainer.Add("DataCountry", string.Empty);
            this.DataContainer.Add("DataVersion", string.Empty);
            this.DataContainer.Add("DataReleaseDate", string.Empty);
            this.DataContainer.Add("DataMediaCount", string.Empty);
            this.DataContainer.Add("DataLanguage", string.Empty);
            this.DataContainer.Add("DataRegionalCode", string.Empty);
            this.DataContainer.Add("DataGovRating", string.Empty);
            this.DataContainer.Add("DataIndexed", string.Empty);
            this.DataContainer.Add("DataBuyDate", string.Empty);
            this.DataContainer.Add("DataPrice", string.Empty);
            this.DataContainer.Add("DataPosition", string.Empty);
            this.DataContainer.Add("DataEAN", string.Empty);
            this.DataContainer.Add("DataBorrower", string.Empty);
            this.DataContainer.Add("DataNotes", string.Empty);
            this.DataContainer.Add("DataSeen", string.Empty);
            this.DataContainer.Add("DataRating", string.Empty);
            this.DataContainer.Add("DataTrailer", string.Empty);
            // This is a separate key from "DataAspectRatio" added earlier, since the two differ in
            // letter case. Code that reads or writes either value must use the exact spelling it
            // expects.
            this.DataContainer.Add("DataAspectratio", string.Empty);
            this.DataContainer.Add("DataSoundmix", string.Empty);
            this.DataContainer.Add("DataColorFormat", string.Empty);
            this.DataContainer.Add("DataDistribution", string.Empty);
            this.DataContainer.Add("DataSeries", string.Empty);
            this.DataContainer.Add("DataBackTitle", string.Empty);
            this.DataContainer.Add("DataWebsite", string.Empty);
            this.DataContainer.Add("DataAwards", string.Empty);
        }

        public Movie Clone()
        {
            // This is a shallow copy: reference-type fields, including any object behind
            // DataContainer, are shared with the original Movie rather than duplicated.
            return (Movie)this.MemberwiseClone();
        }
    }
}
