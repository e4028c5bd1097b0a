/*
 * Stores movie summaries and converts implicitly to a new IMediaName list sorted by Name.
 * List.Sort is unstable, so equal names may swap.
 */
using System.Collections.Generic;
using MediaScout;

namespace TouchRC.MetadataCaching
{
    public class MovieCollection : List<MovieSummary>
    {
        public static implicit operator List<IMediaName>(MovieCollection movieList)
        {
            List<IMediaName> temp = new List<IMediaName>();
            foreach (MovieSummary movie in movieList) {
                temp.Add(movie);
            }
            temp.Sort((a, b) => a.Name.CompareTo(b.Name));
            return temp;
        }
    }
}
