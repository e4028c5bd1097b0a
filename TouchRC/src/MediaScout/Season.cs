/*
 * A season of a show: its number as ID, the show's ID, poster and banner images, and episodes kept
 * sorted by integer key.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MediaScout
{
    public class Season
    {
        public int ID;
        public string TVShowID;
        public Image poster;
        public Image banner;
        public string PosterUrl;
        public string tvid;
        public SortedList<int, Episode> Episodes = new SortedList<int, Episode>();

        public Season(int seasonNumber, string TVShowID)
        {
            ID = seasonNumber;
            this.TVShowID = TVShowID;
        }
    }
}
