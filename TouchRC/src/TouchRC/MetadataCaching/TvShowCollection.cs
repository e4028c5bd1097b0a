/*
 * Stores TV show summaries and converts implicitly to a new IMediaName list sorted by Name.
 * List.Sort is unstable, so equal names may swap.
 */
using System.Collections.Generic;
using MediaScout;

namespace TouchRC.MetadataCaching
{
    public class TvShowCollection : List<TvShowSummary>
    {
        public static implicit operator List<IMediaName>(TvShowCollection tvList)
        {
            List<IMediaName> temp = new List<IMediaName>();
            foreach (TvShowSummary tvShow in tvList)
            {
                temp.Add(tvShow);
            }
            temp.Sort((a, b) => a.Name.CompareTo(b.Name));
            return temp;
        }

    }
}
