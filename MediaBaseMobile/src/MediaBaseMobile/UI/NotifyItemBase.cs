namespace MediaBaseMobile.UI
{
    /// <summary>
    /// The base for items of a <see cref="NotifyList"/>
    /// </summary>
    public class NotifyItemBase
    {
        #region Fields

        /// <summary>
        /// The list.
        /// </summary>
        private NotifyList list;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the list.
        /// </summary>
        public NotifyList List
        {
            get { return list; }
            set { list = value; }
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Modifys this instance.
        /// </summary>
        public void Modify()
        {
            // Items not attached to a list are ignored; this only ever sets the flag to true and
            // never clears it.
            if (List != null)
                List.Modified = true;
        }

        #endregion

        #endregion
    }
}
