using System;
using System.IO;
using System.Xml;
using TouchRC.MetadataCaching.Extensions;

namespace MediaScoutGUI.GUITypes
{
    /// <summary>
    /// One episode file. Its metadata, when present, is metadata\&lt;file name&gt;.xml in the season
    /// folder, with id, EpisodeName, EpisodeNumber and Overview; without it the name is the file
    /// name and the id is empty.
    /// </summary>
    public class Episode
    {
        public FileInfo Filepath { get; set; }
        public FileInfo MetadataPath { get; set; }
        public bool HasMetadata { get; set; }
        public string Id { get; set; }
        public string Epname { get; set; }
        public int EpisodeNumber { get; set; }
        public string Description { get; set; }

        public Episode(FileInfo file)
        {
            Filepath = file;
            Epname = file.GetFileNameWithoutExtension();
            Id = string.Empty;
            MetadataPath = new FileInfo(Path.Combine(Path.Combine(file.DirectoryName, "metadata"), Epname + ".xml"));
            if (File.Exists(MetadataPath.FullName))
            {
                HasMetadata = true;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(MetadataPath.FullName);
                XmlNode node = xmlDoc.DocumentElement;
                Id = Movie.Text(node, "id") ?? string.Empty;
                Epname = Movie.Text(node, "EpisodeName") ?? Epname;
                EpisodeNumber = Int32.Parse(Movie.Text(node, "EpisodeNumber") ?? "0");
                Description = Movie.Text(node, "Overview");
            }
        }
    }
}
