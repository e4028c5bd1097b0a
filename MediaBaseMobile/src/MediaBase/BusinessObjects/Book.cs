/*
 * Defines the book kind of catalog entry: it reports the category "Books" and gives each new Book
 * a fixed set of text fields. The constructor runs the EntryBase constructor and then
 * CreateDataContainer, so a fresh Book holds every field key below with an empty string as its
 * value.
 */
namespace MediaBase.BusinessObjects
{
    using System;

    [Serializable]
    public class Book: EntryBase
    {
        /// <summary>
        /// CreateDataContainer calls Clear on DataContainer directly, so DataContainer must already
        /// exist by the time base() has returned.
        /// </summary>
        public Book() : base() { CreateDataContainer(); }

        public override string getCategory() { return "Books";  }

        public override void CreateDataContainer()
        {
            // Clearing first lets this method also reset an entry: a second call starts from an
            // empty container instead of adding the same keys on top of the ones already there.
            this.DataContainer.Clear();
            // Every value starts as string.Empty rather than null.
            this.DataContainer.Add("DataID", string.Empty);
            this.DataContainer.Add("DataTitle", string.Empty);
            this.DataContainer.Add("DataOriginalTitle", string.Empty);
            this.DataContainer.Add("DataGenre", string.Empty);
            this.DataContainer.Add("DataAuthor", string.Empty);
            this.DataContainer.Add("DataSummary", string.Empty);
            this.DataContainer.Add("DataPublisher", string.Empty);
            this.DataContainer.Add("DataYear", string.Empty);
            this.DataContainer.Add("DataFormat", string.Empty);
            this.DataContainer.Add("DataCountry", string.Empty);
            this.DataContainer.Add("DataVersion", string.Empty);
            this.DataContainer.Add("DataReleaseDate", string.Empty);
            this.DataContainer.Add("DataPageCount", string.Empty);
            this.DataContainer.Add("DataMediaCount", string.Empty);
            this.DataContainer.Add("DataLanguage", string.Empty);
            this.DataContainer.Add("DataBuyDate", string.Empty);
            this.DataContainer.Add("DataPrice", string.Empty);
            this.DataContainer.Add("DataPosition", string.Empty);
            this.DataContainer.Add("DataEAN", string.Empty);
            this.DataContainer.Add("DataISBN", string.Empty);
            this.DataContainer.Add("DataBorrower", string.Empty);
            this.DataContainer.Add("DataBookmark", string.Empty);
            this.DataContainer.Add("DataIllustrator", string.Empty);
            this.DataContainer.Add("DataEditor", string.Empty);
            this.DataContainer.Add("DataTranslator", string.Empty);
            this.DataContainer.Add("DataSeries", string.Empty);
            this.DataContainer.Add("DataSeriesNr", string.Empty);
            this.DataContainer.Add("DataNotes", string.Empty);
            this.DataContainer.Add("DataSeen", string.Empty);
            this.DataContainer.Add("DataRating", string.Empty);
            this.DataContainer.Add("DataCoverArtist", string.Empty);
            this.DataContainer.Add("DataPremiereDate", string.Empty);
            this.DataContainer.Add("DataPrintSource", string.Empty);
            this.DataContainer.Add("DataWebsite", string.Empty);
        }

        public Book Clone()
        {
            // MemberwiseClone makes a shallow copy. Reference-type fields are shared with the
            // original, so if DataContainer is held in such a field, edits through the clone also
            // show in the original entry.
            return (Book)this.MemberwiseClone();
        }
    }
}
