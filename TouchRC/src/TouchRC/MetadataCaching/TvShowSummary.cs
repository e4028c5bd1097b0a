/*
 * Cached TV show: an int id, metadata, poster and backdrop files, its seasons, a name and a
 * description. ToString returns the name.
 */
using System.IO;

namespace TouchRC.MetadataCaching
{
    public class TvShowSummary : IMediaName
    {
        public int Id;
        public FileInfo Metadata;
        public FileInfo Poster;
        public FileInfo Backdrop;
        public SeasonCollection Seasons;

        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        private string m_Description;

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

}
