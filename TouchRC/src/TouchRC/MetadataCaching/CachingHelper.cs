/*
 * Builds and reads back a per-library cache of media metadata. The public CacheMedia method reads
 * every .vf file in the cache directory and gathers the existing folders named on its "folder:"
 * lines. For each resulting virtual directory, it treats each subfolder as a movie or else a TV
 * show. It copies the XML metadata, posters and backdrops into a cache subfolder named after the
 * .vf file, then writes a Summary.xml whose file paths are relative to that subfolder.
 * ReadSummaries loads each Summary.xml back into summary objects and resolves those paths against
 * the subfolder. Progress text builds up in strings, and the whole text is resent to an optional
 * reporter at every step.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using MediaScoutGUI.GUITypes;
using TouchRC.Logging;
using TouchRC.MetadataCaching.Extensions;

#endregion

namespace TouchRC.MetadataCaching
{
    public class CachingHelper
    {
        #region CacheType enum

        /// <summary>
        /// Chooses the file name and subfolder that CachedFileName returns: XML sits directly in
        /// the given directory, while both image kinds go into an Images subfolder.
        /// </summary>
        private enum CacheType
        {
            Xml,
            Poster,
            Backdrop,
        };

        #endregion

        #region Delegates

        /// <summary>
        /// Receives the whole progress text so far, not just the newest line, because callers
        /// append to one string and resend it each time.
        /// </summary>
        public delegate void ProgressReporter(string status);

        #endregion

        /// <summary>
        /// Set only by the second constructor; when it is null, PrintMessage does nothing, so
        /// caching runs silently.
        /// </summary>
        private readonly ProgressReporter m_ProgressReporter;
        /// <summary>
        /// Running status text for the virtual directory being cached; the private CacheMedia
        /// overwrites it, and CacheMovie, CacheTv and the error handler append to it or build on
        /// it.
        /// </summary>
        private string m_CacheMediaString = string.Empty;

        /// <summary>
        /// Builds a helper with no reporter, so every PrintMessage call is skipped.
        /// </summary>
        public CachingHelper()
        {
        }

        /// <summary>
        /// The reporter is called through PasswordForm.Instance in PrintMessage for every progress
        /// update.
        /// </summary>
        public CachingHelper(ProgressReporter progressReporter)
        {
            m_ProgressReporter = progressReporter;
        }

        /// <summary>
        /// Entry point for caching: the .vf files must sit directly in cacheDir (subfolders are not
        /// searched), and each yields one cache subfolder under cacheDir.
        /// </summary>
        public void CacheMedia(DirectoryInfo cacheDir)
        {
            // list containing name of virtual dir and files in it
            List<VirtualDirectory> virtualDirectories = new List<VirtualDirectory>();

            // get all the Vf files in the current virtual dir
            FileInfo[] vfInfos = cacheDir.GetFiles("*.vf");

            // Count() and Length give the same number here, so zero .vf files still produces this
            // message and then no further work.
            string message = string.Format("Found {0} virtual directories", vfInfos.Count());
            // Later "Adding" lines are appended to this same message, so the reporter always sees
            // the found-count line at the top.
            PrintMessage(message);

            if (vfInfos.Length > 0)
            {
                // A .vf file that cannot be read is logged and skipped; the loop goes on with the
                // next one.
                foreach (FileInfo vfInfo in vfInfos)
                {
                    try
                    {
                        using (var reader = new StreamReader(vfInfo.FullName))
                        {
                            // Collects the source folders listed in one .vf file; only lines
                            // starting with "folder:" count, and all other lines are ignored.
                            var virtualDir = new VirtualDirectory();
                            string line;

                            while ((line = reader.ReadLine()) != null)
                            {
                                if (line.StartsWith("folder:"))
                                {
                                    // The first colon is always the one in the "folder:" prefix,
                                    // so later colons stay in the path: "folder:C:\Media\Films"
                                    // gives "C:\Media\Films".
                                    int index = line.IndexOf(':');
                                    string folder = line.Substring(index + 1);
                                    var dInfo = new DirectoryInfo(folder);
                                    // Folders that do not exist are dropped silently, so a .vf
                                    // file whose listed folders are all missing adds nothing.
                                    if (Directory.Exists(dInfo.FullName))
                                    {
                                        virtualDir.Add(dInfo);
                                    }
                                }
                            }

                            // A .vf file with no existing folders is never cached, and no cache
                            // subfolder is made for it.
                            if (virtualDir.Count > 0)
                            {
                                // The .vf file name without its extension becomes the cache
                                // subfolder name; for example, "Films.vf" is cached under
                                // cacheDir\Films.
                                virtualDir.Name = vfInfo.GetFileNameWithoutExtension();
                                virtualDirectories.Add(virtualDir);
                                message += string.Format("\r\nAdding {0}", virtualDir.Name);
                                PrintMessage(message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogMessage("Error parsing .vf file: {0}", ex.Message);
                    }
                }
            }

            // Caching starts only after all .vf files are parsed, so the found and adding messages
            // come before any caching progress.
            foreach (VirtualDirectory virtualDirectory in virtualDirectories)
            {
                m_CacheMediaString = string.Empty;
                CacheMedia(virtualDirectory, cacheDir);
            }
        }

        /// <summary>
        /// Caches one virtual directory and writes its Summary.xml; the movies and shows gathered
        /// here are exactly the ones the summary lists.
        /// </summary>
        private void CacheMedia(VirtualDirectory virtualDirectory, DirectoryInfo cacheDir)
        {
            #region Local vars

            var movies = new List<Movie>();
            var tvShows = new List<TVShow>();

            #endregion

            // Resets the running status for this virtual directory, so the text never carries over
            // from the previous one.
            m_CacheMediaString = string.Format("Caching {0}\r\n", virtualDirectory.Name);
            PrintMessage(m_CacheMediaString);

            // Create the dir and it's subdirectorys
            var newDir = new DirectoryInfo(Path.Combine(cacheDir.FullName, virtualDirectory.Name));
            newDir.CheckDirectoryCreation();

            // Only the immediate subfolders of each source folder are examined; each one is a
            // single movie or show candidate.
            foreach (DirectoryInfo vfDir in virtualDirectory)
            {
                DirectoryInfo[] mediaDirs = vfDir.GetDirectories();

                foreach (DirectoryInfo mediaDir in mediaDirs)
                {
                    try
                    {
                        // Each folder is tried as a movie first; only if the movie has no name is
                        // it tried as a TV show, and a folder that yields neither name is skipped
                        // without a message.
                        var movie = new Movie(mediaDir);
                        if (!string.IsNullOrEmpty(movie.Name))
                        {
                            // The item is added to the summary list before its files are cached,
                            // so a failure inside CacheMovie or CacheTv still leaves it listed in
                            // Summary.xml.
                            movies.Add(movie);
                            CacheMovie(newDir, movie);
                        }
                        else
                        {
                            var tvShow = new TVShow(mediaDir);
                            if (!string.IsNullOrEmpty(tvShow.Name))
                            {
                                tvShows.Add(tvShow);
                                CacheTv(newDir, tvShow);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // One failing folder is logged and noted in the status text, and the
                        // remaining folders are still processed.
                        Logger.LogMessage("Error caching {0}: {1}", mediaDir.FullName, ex.Message);
                        m_CacheMediaString += string.Format("\r\nError caching {0}: {1}", mediaDir.Name, ex.Message);
                    }
                }
            }

            m_CacheMediaString += "\r\nWriting Summary...";
            PrintMessage(m_CacheMediaString);
            // The summary is written even if every folder failed, in which case it holds empty
            // Movies and TvShows elements.
            WriteSummary(newDir, movies, tvShows);
            m_CacheMediaString += "done.";
            PrintMessage(m_CacheMediaString);
        }

        /// <summary>
        /// Lays out a show under &lt;cacheDir&gt;\TV: the series XML at
        /// TV\&lt;id&gt;\&lt;id&gt;.xml, the images in TV\Images as &lt;id&gt;.jpg and
        /// &lt;id&gt;_Backdrop.jpg, and episode XML at
        /// TV\&lt;id&gt;\&lt;season&gt;\&lt;episodeId&gt;.xml. WriteSummary builds these same
        /// relative paths.
        /// </summary>
        private void CacheTv(DirectoryInfo cacheDir, TVShow tvShow)
        {
            var tv = new DirectoryInfo(Path.Combine(cacheDir.FullName, "TV"));
            tv.CheckDirectoryCreation();

            string message = string.Format("{0}\r\n{1}\r\n\r\nCaching Metadata..", m_CacheMediaString, tvShow.Name);
            PrintMessage(message);

            // Without series metadata, nothing is cached for the show, including its images and
            // episodes, though WriteSummary still lists it.
            if (tvShow.HasMetadata)
            {
                var metadataDir = new DirectoryInfo(Path.Combine(tv.FullName, tvShow.Id.ToString()));
                metadataDir.CheckDirectoryCreation();

                CacheMetadata(tvShow.Filepath.GetTvSeriesXml(), CachedFileName(metadataDir.FullName, tvShow.Id.ToString(), CacheType.Xml));

                if (tvShow.HasPoster)
                {
                    message += "\r\nCaching Poster..";
                    PrintMessage(message);

                    // The image target uses the TV folder, not the per-show metadata folder, so
                    // all show images share TV\Images and differ only by id.
                    CacheImage(tvShow.Filepath.GetFolderPoster(), CachedFileName(tv.FullName, tvShow.Id.ToString(), CacheType.Poster));

                    message += "done.";
                    PrintMessage(message);
                }
                if (tvShow.HasBackdrop)
                {
                    message += "\r\nCaching Backdrop..";
                    PrintMessage(message);

                    CacheImage(tvShow.Filepath.GetFolderBackdrop(), CachedFileName(tv.FullName, tvShow.Id.ToString(), CacheType.Backdrop));

                    message += "done.";
                    PrintMessage(message);
                }

                if (tvShow.Seasons.Count > 0)
                {
                    foreach (Season season in tvShow.Seasons)
                    {
                        // Built from message instead of appended to it, so each season's text
                        // replaces the previous season's line instead of piling up.
                        string seasonInfo = message + string.Format("\r\nCaching Season: {0}", season.Name);
                        PrintMessage(seasonInfo);

                        var seasonDir = new DirectoryInfo(Path.Combine(metadataDir.FullName, season.Name));
                        seasonDir.CheckDirectoryCreation();

                        foreach (Episode episode in season.Episodes)
                        {
                            // Each episode message is built fresh from seasonInfo, so only the
                            // current episode line is shown under its season.
                            PrintMessage(seasonInfo + string.Format("\r\nCaching Episode {0}", episode.EpisodeNumber));

                            if (episode.HasMetadata)
                            {
                                // Episodes without metadata are skipped; an empty episode Id makes
                                // CachedFileName return null, and CacheMetadata's catch then
                                // absorbs the resulting error.
                                CacheMetadata(episode.MetadataPath, CachedFileName(seasonDir.FullName, episode.Id, CacheType.Xml));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes a cached XML copy only when it is missing or older than the source. Every
        /// exception is caught here, so one bad file never stops the caching loop.
        /// </summary>
        private void CacheMetadata(FileInfo metaData, FileInfo cachedMetadata)
        {
            try
            {
                DateTime metaDataWriteTime = File.GetLastWriteTime(metaData.FullName);
                // An equal timestamp counts as up to date (Compare returns 0), so re-running on
                // unchanged sources rewrites nothing.
                if (File.Exists(cachedMetadata.FullName) &&
                    DateTime.Compare(File.GetLastWriteTime(cachedMetadata.FullName), metaDataWriteTime) >= 0)
                {
                    // if the cached file is newer, we don't need to 
                }
                else
                {
                    Message("Caching Metadata", DateTime.Now);
                    var xmlDoc = new XmlDocument();
                    // A null XmlResolver stops the load from fetching external DTDs or entities
                    // the source XML may reference.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(metaData.FullName);
                    // Loading and saving through XmlDocument, instead of copying the bytes, means
                    // a source that is not well-formed XML throws and is never written to the
                    // cache.
                    xmlDoc.Save(cachedMetadata.FullName);
                }
            }
            catch (Exception caught)
            {
                Message("Error caching metadata: " + caught.Message, DateTime.Now);
            }
        }

        /// <summary>
        /// Movie files all go flat into &lt;cacheDir&gt;\Movies: &lt;id&gt;.xml, with images in
        /// Movies\Images as &lt;id&gt;.jpg and &lt;id&gt;_Backdrop.jpg, matching the "Movies\"
        /// paths WriteSummary records.
        /// </summary>
        private void CacheMovie(DirectoryInfo cacheDir, Movie movie)
        {
            var metadataDir = new DirectoryInfo(Path.Combine(cacheDir.FullName, "Movies"));
            metadataDir.CheckDirectoryCreation();

            string message = string.Format("{0}\r\n{1}\r\n\r\nCaching Metadata..", m_CacheMediaString, movie.Name);
            PrintMessage(message);

            // Movies just use one xml"
            CacheMetadata(movie.Filepath.GetMyMoviesXml(), CachedFileName(metadataDir.FullName, movie.Id.ToString(), CacheType.Xml));

            message += "done.";
            PrintMessage(message);

            // Unlike TV shows, movie images are cached whether or not the metadata XML was copied.
            if (movie.HasPoster)
            {
                message += "\r\nCaching Poster..";
                PrintMessage(message);

                CacheImage(movie.Filepath.GetFolderPoster(), CachedFileName(metadataDir.FullName, movie.Id.ToString(), CacheType.Poster));

                message += "done.";
                PrintMessage(message);
            }
            if (movie.HasBackdrop)
            {
                message += "\r\nCaching Backdrop..";
                PrintMessage(message);

                CacheImage(movie.Filepath.GetFolderBackdrop(), CachedFileName(metadataDir.FullName, movie.Id.ToString(), CacheType.Backdrop));

                message += "done.";
                PrintMessage(message);
            }
        }

        /// <summary>
        /// The target directory is created before the source is checked, so it exists even when
        /// there is no image to copy.
        /// </summary>
        private void CacheImage(FileInfo image, FileInfo cachedImage)
        {
            // create the target directory if it doesn't exist
            if (!Directory.Exists(cachedImage.Directory.FullName))
                Directory.CreateDirectory(cachedImage.Directory.FullName);

            // A null or missing source image is a silent no-op; no error is raised or logged.
            if (image != null && File.Exists(image.FullName))
            {
                DateTime imageWriteTime = File.GetLastWriteTime(image.FullName);
                // Same freshness rule as CacheMetadata: a cached copy at least as new as the
                // source is kept.
                if (File.Exists(cachedImage.FullName) &&
                    DateTime.Compare(File.GetLastWriteTime(cachedImage.FullName), imageWriteTime) >= 0)
                {
                    // if the cached file is newer, we don't need to 
                }
                else
                {
                    // Overwrite is true because reaching this branch may mean an older cached copy
                    // already exists.
                    File.Copy(image.FullName, cachedImage.FullName, true);
                }
            }
        }

        /// <summary>
        /// Builds the cache path for an id; given ("Movies\", "42", Poster) it returns
        /// Movies\Images\42.jpg, and with Backdrop it returns Movies\Images\42_Backdrop.jpg.
        /// Relative inputs give relative results, which is what WriteSummary stores.
        /// </summary>
        private FileInfo CachedFileName(string cacheDir, string id, CacheType type)
        {
            string finalCacheDir;
            switch (type)
            {
                case CacheType.Backdrop:
                    finalCacheDir = Path.Combine(cacheDir, "Images");
                    // The image cases call id.ToString() without a null check, so a null id throws
                    // here instead of returning null.
                    return new FileInfo(Path.Combine(finalCacheDir, id.ToString() + "_Backdrop.jpg"));

                case CacheType.Poster:
                    finalCacheDir = Path.Combine(cacheDir, "Images");
                    return new FileInfo(Path.Combine(finalCacheDir, id.ToString() + ".jpg"));

                // XML is the only case that returns null for a null or empty id; callers and the
                // summary must cope with that null.
                case CacheType.Xml:
                    if (!string.IsNullOrEmpty(id))
                        return new FileInfo(Path.Combine(cacheDir, id.ToString() + ".xml"));
                    break;
            }

            return null;
        }

        private void Message(string message, DateTime time)
        {
        }

        private void WriteSummary(DirectoryInfo virtualDirCache,
                                  List<Movie> movies,
                                  List<TVShow> tvshows)
        {
            // The summary sits next to the cached content at <cacheDir>\<virtual dir
            // name>\Summary.xml, where ReadSummary looks for it.
            var summaryFile = new FileInfo(Path.Combine(virtualDirCache.FullName, "Summary.xml"));

            // The old summary is deleted first, so the file reflects only this run's movies and
            // shows.
            if (File.Exists(summaryFile.FullName))
                File.Delete(summaryFile.FullName);

            // Each FileInfo placed as element content is written as its string form, the relative
            // path it was built from, such as Movies\42.xml; a null poster or backdrop gives an
            // empty element. ReadSummary resolves these paths against this directory.
            var summaryElement = new XElement("Summary",
                                              new XElement("Movies", movies.Select(movie => new XElement("Movie", new XElement("Name", movie.Name),
                                                                                                         new XElement("AssociatedMediaFiles", movie.AssociatedMediaFiles.Select(file => new XElement("File", file.FullName))), new XElement("Id", movie.Id), new XElement("Metadata", CachedFileName("Movies\\", movie.Id.ToString(), CacheType.Xml)), new XElement("Poster", movie.HasPoster ? CachedFileName("Movies\\", movie.Id.ToString(), CacheType.Poster) : null), new XElement(
                                                                                                             "Backdrop", movie.HasBackdrop ? CachedFileName("Movies\\", movie.Id.ToString(), CacheType.Backdrop) : null),
                                                                                                         new XElement("Description", movie.Description)))),
                                              new XElement("TvShows", tvshows.Select(tv => new XElement("TvShow", new XElement("Name", tv.Name),
                                                                                                         new XElement(
                                                                                                             "Id", tv.Id),
                                                                                                         new XElement("TvShowMetadata",
                                                                                                                      CachedFileName("TV\\" + tv.Id, tv.Id.ToString(),
                                                                                                                                     CacheType.Xml)),
                                                                                                         new XElement("TvShowPoster", tv.HasPoster ? CachedFileName("TV\\", tv.Id.ToString(), CacheType.Poster) : null), new XElement(
                                                                                                             "TvShowBackdrop", tv.HasBackdrop ? CachedFileName("TV\\", tv.Id.ToString(), CacheType.Backdrop) : null),
                                                                                                         new XElement("TvShowOverview", tv.Overview),
                                                                                                         new XElement("Seasons", tv.Seasons.Select(season => new XElement("Season", new XElement("Name", season.Name),
                                                                                                                                                                          new XElement(
                                                                                                                                                                              "Episodes", season.Episodes.Select(episode => new XElement("Episode", new XElement("Name", episode.Epname),
                                                                                                                                                                                                                                         new XElement("AssociatedFile", episode.Filepath.FullName), new XElement(
                                                                                                                                                                                                                                             "EpisodeId", episode.Id), new XElement("EpisodeNumber", episode.EpisodeNumber),
                                                                                                                                                                                                                                         new XElement("EpisodeMetadata", CachedFileName("TV\\" + tv.Id + "\\" + season.Name, episode.Id, CacheType.Xml)), new XElement(
                                                                                                                                                                                                                                             "EpisodeSummary", episode.Description)))))))))));

            // Saving goes through the XElement directly, and an exception here propagates to
            // CacheMedia, which does not catch it.
            summaryElement.Save(summaryFile.FullName);
        }

        /// <summary>
        /// Gathers one VirtualCache per cache subfolder that has a Summary.xml; a null or missing
        /// cacheDir gives an empty collection instead of an error.
        /// </summary>
        public MetadataCollection ReadSummaries(DirectoryInfo cacheDir)
        {
            var metaData = new MetadataCollection();

            if (cacheDir != null && Directory.Exists(cacheDir.FullName))
            {
                foreach (DirectoryInfo virtualCacheDir in cacheDir.GetVirtualCacheDirectories())
                {
                    VirtualCache vc = ReadSummary(virtualCacheDir);
                    // Subfolders without Summary.xml return null and are skipped, so partly built
                    // caches are ignored.
                    if (vc != null)
                    {
                        metaData.Add(vc);
                    }
                }
            }
            return metaData;
        }

        /// <summary>
        /// Rebuilds one virtual directory from its Summary.xml; nothing here catches parse errors,
        /// so malformed XML, a missing required child such as Name, or a non-numeric id propagates
        /// to the caller.
        /// </summary>
        private VirtualCache ReadSummary(DirectoryInfo virtualCacheDir)
        {
            VirtualCache virtualCache = null;

            var summaryFile = new FileInfo(Path.Combine(virtualCacheDir.FullName, "Summary.xml"));

            if (!File.Exists(summaryFile.FullName))
                return null;

            var tvShows = new TvShowCollection();
            var movies = new MovieCollection();

            using (XmlReader r = XmlReader.Create(summaryFile.FullName))
            {
                XDocument summaryXml = XDocument.Load(r);

                // The query is deferred; it runs in the foreach below while the reader is still
                // open. Movie Id stays a string, while TV Id is parsed as an int.
                IEnumerable<MovieSummary> movieSummaries = (from movie in summaryXml.Descendants("Movies").Elements("Movie")
                                                            select new MovieSummary
                                                                       {
                                                                           Name = movie.Element("Name").Value,
                                                                           Id = movie.Element("Id").Value,
                                                                           Description = movie.Element("Description").Value,
                                                                           MetadataFile = GetCacheFileInfoFromXElement(summaryFile.Directory, movie.Element("Metadata")),
                                                                           Poster = GetCacheFileInfoFromXElement(summaryFile.Directory, movie.Element("Poster")),
                                                                           Backdrop = GetCacheFileInfoFromXElement(summaryFile.Directory, movie.Element("Backdrop")),
                                                                           AssociatedFiles = GetAssocFilesFromElement(movie)
                                                                       });

                foreach (MovieSummary movie in movieSummaries)
                {
                    movies.Add(movie);
                }

                // Descendants("TvShow") finds shows anywhere in the document, not only under
                // TvShows.
                IEnumerable<TvShowSummary> tvShowSummaries = (from tvShow in summaryXml.Descendants("TvShow")
                                                              select new TvShowSummary
                                                                         {
                                                                             Name = tvShow.Element("Name").Value,
                                                                             Id = GetIntFromElement(tvShow.Element("Id")),
                                                                             Description = tvShow.Element("TvShowOverview").Value,
                                                                             Metadata = GetCacheFileInfoFromXElement(summaryFile.Directory, tvShow.Element("TvShowMetadata")),
                                                                             Poster = GetCacheFileInfoFromXElement(summaryFile.Directory, tvShow.Element("TvShowPoster")),
                                                                             Backdrop = GetCacheFileInfoFromXElement(summaryFile.Directory, tvShow.Element("TvShowBackdrop")),
                                                                             Seasons = GetSeasonsFromElement(summaryFile.Directory, tvShow.Element("Seasons"), GetCacheFileInfoFromXElement(summaryFile.Directory, tvShow.Element("TvShowPoster")),
                                                                                                             GetCacheFileInfoFromXElement(summaryFile.Directory, tvShow.Element("TvShowBackdrop")))
                                                                         });

                foreach (TvShowSummary tvShow in tvShowSummaries)
                {
                    tvShows.Add(tvShow);
                }

                // The virtual cache is named after its folder, which is the .vf file name used
                // when caching.
                virtualCache = new VirtualCache {Name = virtualCacheDir.Name, Movies = movies, TvShows = tvShows};
            }
            return virtualCache;
        }

        /// <summary>
        /// Returns one entry per File element; an empty or unparsable path adds a null entry
        /// instead of being dropped.
        /// </summary>
        private List<FileInfo> GetAssocFilesFromElement(XElement movie)
        {
            var list = new List<FileInfo>();
            IEnumerable<FileInfo> files = from fileAssoc in movie.Descendants("AssociatedMediaFiles").Elements("File")
                                          select GetFileInfoFromElement(fileAssoc);
            foreach (FileInfo file in files)
                list.Add(file);
            return list;
        }

        /// <summary>
        /// Every child of Seasons is read as a season with a Name and Episodes child; a missing
        /// Name throws. The show's poster and backdrop are passed down so each episode can reuse
        /// them.
        /// </summary>
        private SeasonCollection GetSeasonsFromElement(DirectoryInfo cacheDir, XElement xElement, FileInfo poster, FileInfo backdrop)
        {
            var seasons = new SeasonCollection();

            // A null Seasons element would throw here, and nothing in this method catches it.
            IEnumerable<SeasonSummary> seasonsquery = from season in xElement.Elements()
                                                      select new SeasonSummary
                                                                 {
                                                                     Name = season.Element("Name").Value,
                                                                     Episodes = GetEpisodesFromElement(cacheDir, season.Element("Episodes"), poster, backdrop)
                                                                 };

            foreach (SeasonSummary season in seasonsquery)
            {
                seasons.Add(season);
            }

            return seasons;
        }

        private EpisodeCollection GetEpisodesFromElement(DirectoryInfo cacheDir, XElement xElement, FileInfo poster, FileInfo backdrop)
        {
            var episodes = new EpisodeCollection();

            // Each episode gets the show's poster and backdrop, since only show-level images are
            // cached.
            IEnumerable<EpisodeSummary> episodesquery = from episode in xElement.Descendants("Episode")
                                                        select new EpisodeSummary
                                                                   {
                                                                       Name = episode.Element("Name").Value,
                                                                       AssociatedFile = GetFileInfoFromElement(episode.Element("AssociatedFile")),
                                                                       Description = episode.Element("EpisodeSummary").Value,
                                                                       EpisodeNumber = GetIntFromElement(episode.Element("EpisodeNumber")),
                                                                       Id = GetIntFromElement(episode.Element("EpisodeId")),
                                                                       MetadataFile = GetCacheFileInfoFromXElement(cacheDir, episode.Element("EpisodeMetadata")),
                                                                       Backdrop = backdrop,
                                                                       Poster = poster,
                                                                   };
            foreach (EpisodeSummary episode in episodesquery)
            {
                episodes.Add(episode);
            }

            return episodes;
        }

        /// <summary>
        /// Turns an element into an int: "7" gives 7, and empty text gives -1 as a "no value"
        /// marker. Non-numeric text throws FormatException, and a null element throws because Value
        /// is read before any check.
        /// </summary>
        private int GetIntFromElement(XElement xElement)
        {
            string value = xElement.Value;
            if (string.IsNullOrEmpty(value)) return -1;
            return Convert.ToInt32(xElement.Value);
        }

        /// <summary>
        /// Returns null for empty text; a null element or an invalid path is logged and also yields
        /// null.
        /// </summary>
        private FileInfo GetFileInfoFromElement(XElement xElement)
        {
            FileInfo fileInfo = null;
            try
            {
                string value = xElement.Value;
                if (!string.IsNullOrEmpty(value))
                    fileInfo = new FileInfo(value);
            }
            catch
            {
                Logger.LogMessage(string.Format("Error parsing FileInfo from element: {0}", xElement));
            }
            return fileInfo;
        }

        private FileInfo GetCacheFileInfoFromXElement(DirectoryInfo virtualCacheDir, XElement xElement)
        {
            FileInfo fileInfo = null;
            try
            {
                // A null element throws inside the try, so an absent entry becomes a logged
                // message and a null result. An empty value yields the virtual cache directory
                // itself, not null. The stored backslashes become this system's separator.
                string path = xElement.Value.Replace('\\', Path.DirectorySeparatorChar);
                string cachePath = Path.Combine(virtualCacheDir.FullName, path);
                fileInfo = new FileInfo(cachePath);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error parsing FileInfo from XElement: {0}", ex.Message);
            }
            return fileInfo;
        }

        /// <summary>
        /// Does nothing without a reporter; otherwise it passes the reporter and message to Invoke
        /// on PasswordForm.Instance instead of calling the reporter directly.
        /// </summary>
        public void PrintMessage(string message)
        {
            if (m_ProgressReporter != null)
            {
                PasswordForm.Instance.Invoke(m_ProgressReporter, new object[] { message });
            }
        }
    }
}
