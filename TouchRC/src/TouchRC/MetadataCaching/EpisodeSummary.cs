/*
 * Cached description of one TV episode: ids, episode number, show and season names, the media file
 * and metadata, poster and backdrop files, plus name and description. MediaType is fixed to TV.
 * ToString joins show, season, episode number and name for display.
 */
using System.IO;

namespace TouchRC.MetadataCaching
{
    public class EpisodeSummary : IMediaSummary, IMediaName
    {
        public int Id;
        public int EpisodeNumber;
        public string TvShowName;
        public string SeasonName;
        public FileInfo AssociatedFile;



        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        private FileInfo m_MetadataFile;

        public FileInfo MetadataFile
        {
            get { return m_MetadataFile; }
            set { m_MetadataFile = value; }
        }
        private FileInfo m_Poster;

        public FileInfo Poster
        {
            get { return m_Poster; }
            set { m_Poster = value; }
        }
        private FileInfo m_Backdrop;

        public FileInfo Backdrop
        {
            get { return m_Backdrop; }
            set { m_Backdrop = value; }
        }

        public MediaType MediaType
        {
            get{ return MediaType.TV; }
        }

        private string m_Description;

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public override string ToString()
        {
            // E.g. show "Show", season "Season 1", episode 3, name "Pilot" gives "Show - Season 1
            // - 3 - Pilot"; null parts format as empty text.
            return string.Format("{0} - {1} - {2} - {3}", TvShowName, SeasonName, EpisodeNumber, Name);
        }
    }
}
