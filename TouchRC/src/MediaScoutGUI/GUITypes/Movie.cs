using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TouchRC.Logic;
using TouchRC.MetadataCaching;
using TouchRC.MetadataCaching.Extensions;

namespace MediaScoutGUI.GUITypes
{
    /// <summary>
    /// Loads a movie from its folder's mymovies.xml; without that file Name stays null, which
    /// tells the caller the folder is not a movie.
    /// </summary>
    public class Movie
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public string Description { get; set; }
        public DirectoryInfo Filepath { get; set; }
        public bool HasPoster { get; set; }
        public bool HasBackdrop { get; set; }
        public IEnumerable<FileInfo> AssociatedMediaFiles { get; set; }

        /// <summary>
        /// The name is LocalTitle, else OriginalTitle; the id is the IMDB element, else the
        /// folder name. The media files are those in the folder with a known video extension.
        /// </summary>
        public Movie(DirectoryInfo filepath)
        {
            FileInfo movieXml = filepath.GetMyMoviesXml();
            if (File.Exists(movieXml.FullName))
            {
                Filepath = filepath;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(movieXml.FullName);
                XmlNode node = xmlDoc.DocumentElement;
                Name = Text(node, "LocalTitle") ?? Text(node, "OriginalTitle");
                Id = Text(node, "IMDB") ?? filepath.Name;
                Description = Text(node, "Description");
                HasPoster = File.Exists(filepath.GetFolderPoster().FullName);
                HasBackdrop = File.Exists(filepath.GetFolderBackdrop().FullName);
                AssociatedMediaFiles = filepath.GetFiles().Where(f => f.ValidFileFormat(CommonHelper.FileTypes.ToArray()))
                                               .OrderBy(f => f.Name).ToList();
            }
        }

        internal static string Text(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(name);
            return child == null || child.InnerText.Length == 0 ? null : child.InnerText;
        }
    }
}
