/*
 * Holds one remote computer's connection settings and live flag, and loads its cached metadata
 * summaries from the cache directory only when the collection is first read.
 */
using System;

namespace TouchRC.Classes
{
    public class ComputerListBoxItem
    {
        private System.IO.DirectoryInfo m_MetadataCacheDir;
        private TouchRC.MetadataCaching.MetadataCollection m_MetadataCollection = null;

        /// <summary>
        /// New items start with remote port 40500 and listening port 40400 until callers override
        /// them.
        /// </summary>
        public ComputerListBoxItem()
        {
            this.RemotePort = 40500;
            this.ListeningPort = 40400;
        }

        public int Id { get; internal set; }
        public string Name { get; set; }
        public string DnsAddress { get; set; }
        public int RemotePort { get; set; }
        public int ListeningPort { get; set; }
        public bool IsLive { get; set; }
        public System.IO.DirectoryInfo MetadataCacheDir
        {
            get { return m_MetadataCacheDir; }
            set { m_MetadataCacheDir = value; }
        }

        public TouchRC.MetadataCaching.MetadataCollection MetadataCollection
        {
            get
            {
                // The first read loads and keeps the summaries; setting the collection to null
                // makes the next read load it again.
                if (this.m_MetadataCollection == null)
                {
                    TouchRC.MetadataCaching.CachingHelper helper = new TouchRC.MetadataCaching.CachingHelper();
                    m_MetadataCollection = helper.ReadSummaries(this.MetadataCacheDir);
                }
                return m_MetadataCollection;
            }
            internal set { m_MetadataCollection = value; }
        }

        /// <summary>
        /// Items match on Id alone, so name or address changes don't matter; null and other types
        /// give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ComputerListBoxItem)
            {
                return this.Id.Equals(((ComputerListBoxItem)obj).Id);
            }
            else
                return false;
        }
    }
}
