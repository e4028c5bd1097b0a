/*
 * Cached description of one movie: a string id, name and description, metadata, poster and
 * backdrop files, and the list of its media files. MediaType is fixed to Movie, and ToString shows
 * only the name.
 */
using System.Collections.Generic;
using System.IO;

namespace TouchRC.MetadataCaching
{
    public class MovieSummary : IMediaSummary, IMediaName
    {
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
        /// <summary>
        /// Not created by the class: it stays null until a list is assigned.
        /// </summary>
        private List<FileInfo> m_AssociatedFiles;

        public List<FileInfo> AssociatedFiles
        {
            get { return m_AssociatedFiles; }
            set { m_AssociatedFiles = value; }
        }


        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        private string m_Id;

        public string Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public MediaType MediaType
        {
            get { return MediaType.Movie; }
        }

        private string m_Description;

        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public override string ToString()
        {
            // Returns null when no name has been set.
            return Name;
        }
    }
}
