using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using MediaBaseMobile.UI;

namespace MediaBase.BusinessObjects
{
    /// <summary>
    /// Entry base class
    /// </summary>
    [Serializable]
    public class EntryBase
    {
        /// <summary>
        /// Shared by all entries; it looks up the "MediaBaseMobile.Resource" resources in this
        /// assembly.
        /// </summary>
        public static ResourceManager rm = new ResourceManager("MediaBaseMobile.Resource", System.Reflection.Assembly.GetExecutingAssembly());

        double rating;
        /// <summary>
        /// NonSerialized fields are skipped by binary serialization. After deserializing, Category
        /// is null and Visible is false, because field initializers do not run.
        /// </summary>
        [NonSerializedAttribute]
        MediaCategory category;

        [NonSerializedAttribute]
        public bool Visible = true;

        //file containing this entry
        private string dataFile;
        //can be synched
        private bool canSync;

        Dictionary<string, object> dataContainer = new Dictionary<string,object>();
        Guid id;
        string originalTitle;
        string year;
        DateTime releaseDate;
        DateTime buyDate;
        byte[] productImageOriginal;
        byte[] productImageSmall;

        #region Public properties

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public MediaCategory Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Properties for category
        /// </summary>
        public Dictionary<string, object> DataContainer
        {
            get { return dataContainer; }
            set { dataContainer = value; }
        }

        /// <summary>
        /// GUID for entry
        /// </summary>
        /// <value>The GUID.</value>
        public Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get
            {
                // Title lives in DataContainer under "DataTitle" rather than in a field. A missing
                // key or a null value gives an empty string, so ToString never returns null from
                // this getter.
                if(DataContainer.ContainsKey("DataTitle") && DataContainer["DataTitle"]!=null)
                    return (string)DataContainer["DataTitle"];
                return string.Empty;
            }
            set
            {
                // The indexer adds the key if it is absent. Replacing DataContainer through its
                // setter also replaces the title.
                DataContainer["DataTitle"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the original title.
        /// </summary>
        /// <value>The original title.</value>
        public string OriginalTitle
        {
            get { return originalTitle; }
            set { originalTitle = value; }
        }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>The year.</value>
        public string Year
        {
            get { return year; }
            set { year = value; }
        }

        /// <summary>
        /// Release date
        /// </summary>
        public DateTime ReleaseDate
        {
            get { return releaseDate; }
            set { releaseDate = value; }
        }

        /// <summary>
        /// Buy date
        /// </summary>
        public DateTime BuyDate
        {
            get { return buyDate; }
            set { buyDate = value; }
        }

        /// <summary>
        /// Gets or sets the rating.
        /// </summary>
        /// <value>The rating.</value>
        public double Rating 
        {
            get { return rating; }
            set 
            {
                // Clamps to the range 0 to 100, so 150 becomes 100, -5 becomes 0 and 42.5 is kept.
                // NaN fails both comparisons and is stored unchanged.
                if (value > 100)
                {
                    value = 100;
                }
                else if(value<0)
                {
                    value = 0;
                } 
                rating=value;
            } 
        }
        #endregion
        /// <summary>
        /// Image data
        /// </summary>
        /// <value>The product image original.</value>
        public byte[] ProductImageOriginal
        {
            get { return productImageOriginal; }
            set { productImageOriginal = value; }
        }
        /// <summary>
        /// Get image for no cover.
        /// </summary>
        /// <value>The product image original_ NC.</value>
        public byte[] ProductImageOriginal_NC
        {
            get 
            {
                // This returns the stored array itself, so changes made by the caller show up in
                // the entry.
                if (ProductImageOriginal != null)
                    return ProductImageOriginal;        // Return current image.

                // We have no image we return NoCover image.
                // The stock cover is read from the embedded resource on every call, giving a new
                // buffer each time. The name must match the manifest resource name exactly.
                System.IO.Stream imageStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("MediaBase.Bitmaps.Embedded.nocover.png");
                byte[] buffer = new byte[imageStream.Length];
                imageStream.Read(buffer, 0, buffer.Length);
                imageStream.Close();
                return buffer;
            }
        }

        /// <summary>
        /// Gets or sets the product image small.
        /// </summary>
        /// <value>The product image small.</value>
        public byte[] ProductImageSmall
        {
            get { return productImageSmall; }
            set { productImageSmall = value; }
        }

        /// <summary>
        /// Houses our beloved bools that are written as "yes" or "no"
        /// </summary>
        /// <param name="s">String representation of the bool</param>
        /// <returns>Correctly translated version</returns>
        protected bool StringToBool(string s)
        {
            // The match is exact and case-sensitive, so "Yes", "YES", null and anything else give
            // false.
            if (s == "yes")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Each new entry gets a fresh Guid, and both dates start at the current local time rather
        /// than DateTime.MinValue.
        /// </summary>
        public EntryBase()
        {
            ID = Guid.NewGuid();
            ReleaseDate = DateTime.Now;
            BuyDate = DateTime.Now;
        }

        /// <summary>
        /// The base class has no category. Derived entries override this.
        /// </summary>
        public virtual string getCategory()
        {
            return String.Empty;
        }

        public override string ToString()
        {
            return this.Title;
        }
        /// <summary>
        /// This is an empty hook that derived entries override to fill DataContainer.
        /// </summary>
        public virtual void CreateDataContainer()
        {
        }
        public virtual void UpdateDataContainer()
        {
        }

        public string getDataFile()
        {
            return dataFile;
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
