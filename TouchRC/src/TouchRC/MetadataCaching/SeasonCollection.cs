/*
 * Stores season summaries and converts implicitly to a new IMediaName list sorted by Name. The
 * collection itself keeps its original order.
 */
using System.Collections.Generic;
using MediaScout;

namespace TouchRC.MetadataCaching
{
    public class SeasonCollection : List<SeasonSummary>
    {
        public static implicit operator List<IMediaName>(SeasonCollection seasonList)
        {
            List<IMediaName> temp = new List<IMediaName>();
            foreach (SeasonSummary season in seasonList) {
                    temp.Add(season);
                }
            temp.Sort((a, b) => a.Name.CompareTo(b.Name));
            return temp;
        }
    }
}
