/*
 * Holds a list of VirtualCache objects, gives the list a display name, and looks up media by file
 * name across every cache. QueryFileName visits the caches in list order, checks each cache's
 * movies before its TV episodes, and returns the first match. The implicit conversion copies the
 * caches into a new list sorted by Name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TouchRC.MetadataCaching.Extensions;

namespace TouchRC.MetadataCaching
{
    public class MetadataCollection: List<VirtualCache>, IMediaName
    {
        /// <summary>
        /// Default display name until a caller sets Name. The setter stores any value, null
        /// included.
        /// </summary>
        private string m_Name = "Media Browser";
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// fileName is compared with the result of GetFileNameWithoutExtension using ordinal,
        /// case-sensitive equality. For example, "Alien" matches only if that result is exactly
        /// "Alien", so "alien" would not match.
        /// </summary>
        public IMediaSummary QueryFileName(string fileName)
        {
            foreach(var cache in this)
            {
                // Null entries in the list are skipped instead of being dereferenced.
                if(cache != null)
                {
                    // Each movie's AssociatedFiles are flattened, so a movie matches if any one of
                    // its files matches. A movie with several matching files is yielded more than
                    // once, but only the first result is returned.
                    var possibleMovies = from potential in cache.Movies
                                         select new { potential, files = potential.AssociatedFiles } into a
                                         from file in a.files
                                         where file.GetFileNameWithoutExtension() == fileName
                                         select a.potential;

                    // Count() runs the whole query, and then First() runs it again from the start.
                    if(possibleMovies.Count() > 0)
                        return possibleMovies.First();

                    // Each match becomes a new EpisodeSummary that combines the episode's own
                    // fields with the show's Backdrop, Poster and Name and the season's Name.
                    var possibleEpisodes = from potential in cache.TvShows
                                           from potSeason in potential.Seasons
                                           from potEpisode in potSeason.Episodes
                                           select new { potential, potSeason, potEpisode } into a
                                           where a.potEpisode.AssociatedFile.GetFileNameWithoutExtension()
                                                                            .Equals(fileName)
                                           select new EpisodeSummary
                                           {
                                               AssociatedFile = a.potEpisode.AssociatedFile,
                                               Backdrop = a.potential.Backdrop,
                                               Description = a.potEpisode.Description,
                                               EpisodeNumber = a.potEpisode.EpisodeNumber,
                                               Id = a.potEpisode.Id,
                                               MetadataFile = a.potEpisode.MetadataFile,
                                               Name = a.potEpisode.Name,
                                               Poster = a.potential.Poster,
                                               SeasonName = a.potSeason.Name,
                                               TvShowName = a.potential.Name
                                           };
                    if(possibleEpisodes.Count() > 0)
                        return possibleEpisodes.First();
                }
            }
            // Reached only when no cache held a matching movie or episode.
            return null;
        }

        /// <summary>
        /// Only the caches are listed, without null entries; the collection's own Name is not
        /// included.
        /// </summary>
        public static implicit operator List<IMediaName>(MetadataCollection cacheList)
        {
            List<IMediaName> returnValue = new List<IMediaName>();
            foreach(var named in cacheList)
            {
                if (named != null)
                    returnValue.Add(named);
            }
            // Names are compared with culture-sensitive string.CompareTo. A cache whose Name is
            // null throws a NullReferenceException when it is the left operand.
            returnValue.Sort(delegate (IMediaName a, IMediaName b)
                             {
                                 return a.Name.CompareTo(b.Name);
                             });
            return returnValue;
        }
    }
}
