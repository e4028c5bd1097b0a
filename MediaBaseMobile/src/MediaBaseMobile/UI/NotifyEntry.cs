namespace MediaBaseMobile.UI
{
    using MediaBase.BusinessObjects;
    using System;

    /// <summary>
    /// A <see cref="NotifyItemBase"/> for <see cref="EntryBase"/>s.
    /// </summary>
    public class NotifyEntry : NotifyItemBase
    {
        #region Fields

        /// <summary>
        /// The entry.
        /// </summary>
        private EntryBase entry;

        #endregion

        #region Constructors

        /// <summary>
        /// With error set to true, any direct call fails to compile, so only reflection can use
        /// this constructor, and it leaves entry null.
        /// </summary>
        [Obsolete("Do not call directly, for serialization only", true)]
        public NotifyEntry()
        {
            this.entry = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyEntry"/> class.
        /// </summary>
        /// <param name="entry">
        /// The entry.
        /// </param>
        public NotifyEntry(EntryBase entry)
        {
            this.entry = entry;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the entry.
        /// </summary>
        public EntryBase Entry
        {
            get { return this.entry; }
            // Modify runs before the assignment, so the list is flagged even when the same entry
            // is assigned again.
            set { this.Modify(); this.entry = value; }
        }

        #endregion
    }
}
