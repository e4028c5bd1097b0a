/*
 * Named cache root holding a TV show collection and a movie collection. An explicit conversion
 * flattens both into one list of named items sorted by name.
 */
using System.Collections.Generic;

namespace TouchRC.MetadataCaching
{
    public class VirtualCache : IMediaName
    {
        #region Public members

        public TvShowCollection TvShows;

        public MovieCollection Movies;

        #endregion

        #region Private members

        #endregion

        #region Public functions

        #endregion

        #region Private functions

        #endregion

        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Movies are added before TV shows, then the whole list is sorted by Name with
        /// string.CompareTo. For example, movie "Brazil" and show "Alias" give ["Alias", "Brazil"].
        /// Both collections must be set and every Name non-null, or this throws.
        /// </summary>
        public static explicit operator List<IMediaName>( VirtualCache cache )
        {
            List<IMediaName> genericCache = new List<IMediaName>();
            foreach ( MovieSummary movie in cache.Movies )
            {
                genericCache.Add( movie );
            }
            foreach ( TvShowSummary tvShow in cache.TvShows )
            {
                genericCache.Add( tvShow );
            }
            genericCache.Sort(delegate(IMediaName item1, IMediaName item2)
            {
                return item1.Name.CompareTo(item2.Name);
            }
            );
            return genericCache;
        }
    }
}
