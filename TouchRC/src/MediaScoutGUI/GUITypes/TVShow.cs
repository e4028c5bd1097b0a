/*
 * Models one TV series folder on disk for data-bound views. The constructor looks for the series
 * XML that GetTvSeriesXml locates, and only when that file exists does it fill the id, name,
 * overview, seasons and poster and backdrop flags. Each subfolder other than "metadata" becomes a
 * Season that gets this show as its parent. Only HasPoster and HasBackdrop raise PropertyChanged;
 * the other setters change their values without notifying bindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using TouchRC.MetadataCaching.Extensions;

namespace MediaScoutGUI.GUITypes
{
    public class TVShow : INotifyPropertyChanged
    {
    #region PropertyChanged Event Handler

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached; info must match the property name
        /// exactly or bound views won't refresh.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

    #endregion

        private int m_Id = 0;
        private DirectoryInfo m_Filepath = null;
        private String m_Name = null;
        private String m_Overview = null;
        private List<Season> m_Seasons = null;
        private Boolean m_HasMetadata = false;
        private bool m_HasPoster = false;
        private bool m_HasBackdrop = false;

        public String Overview
        {
            get { return m_Overview; }
            set { m_Overview = value; }
        }

        public Boolean HasPoster
        {
            get { return m_HasPoster; }
            set 
            { 
                m_HasPoster = value;
                NotifyPropertyChanged("HasPoster");
            }
        }
        public Boolean HasBackdrop
        {
            get { return m_HasBackdrop; }
            set 
            { 
                m_HasBackdrop = value;
                NotifyPropertyChanged("HasBackdrop");
            }
        }
        public List<Season> Seasons
        {
            get { return m_Seasons; }
            set { m_Seasons = value; }
        }
        public Boolean HasMetadata
        {
            get { return m_HasMetadata; }
            set { m_HasMetadata = value; }
        }
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        public DirectoryInfo Filepath
        {
            get { return m_Filepath; }
            set { m_Filepath = value; }
        }
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// If the series XML is missing, every field keeps its default: Filepath, Name and Seasons
        /// stay null and HasMetadata stays false, so callers must check before using them.
        /// </summary>
        public TVShow(DirectoryInfo filepath)
        {
            FileInfo seriesXml = filepath.GetTvSeriesXml();
            if (File.Exists(seriesXml.FullName))
            {
                m_Filepath = filepath;
                // The folder name serves only as a first value; the SeriesName node replaces it a
                // few lines down.
                m_Name = filepath.Name;
                m_HasMetadata = true;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(seriesXml.FullName);
                XmlNode node = xmlDoc.DocumentElement;
                // A missing id or SeriesName node makes InnerText throw a NullReferenceException,
                // and id text that isn't an integer makes Int32.Parse throw, so a malformed file
                // aborts construction.
                m_Id = Int32.Parse(node.SelectSingleNode("id").InnerText);
                m_Name = node.SelectSingleNode("SeriesName").InnerText;

                // Overview is optional and stays null when the node is absent.
                if ((node.SelectSingleNode("Overview") != null))
                    m_Overview = node.SelectSingleNode("Overview").InnerText;
                m_Seasons = new List<Season>();

                // We'll go through the directory and get all the seasons
                foreach (DirectoryInfo di in filepath.GetDirectories())
                {
                    // The comparison is exact and case-sensitive, so only a folder named exactly
                    // "metadata" is skipped; any other subfolder is treated as a season.
                    if (di.Name != "metadata")
                    {
                        Season season = new Season(di.FullName, di.Name, this);
                        m_Seasons.Add(season);
                    }
                }

                // The flags are written to the fields directly, so no PropertyChanged fires during
                // construction.
                FileInfo poster = m_Filepath.GetFolderPoster();
                if (File.Exists(poster.FullName))
                    m_HasPoster = true;
                FileInfo backdrop = m_Filepath.GetFolderBackdrop();
                if (File.Exists(backdrop.FullName))
                    m_HasBackdrop = true;
            }
        }

        /// <summary>
        /// Returns null for a show whose folder had no series XML.
        /// </summary>
        public override String ToString()
        {
            return Name;
        }
        
    }
}
