/*
 * Plain holder for one item's metadata: director, title, chapter title, duration and release date,
 * each a get/set property over a private field with no checks. Fields never set keep their
 * defaults: null strings, TimeSpan.Zero and DateTime.MinValue.
 */
using System;

namespace TouchRC.Classes
{
    public class VmcCMetaData
    {
        private string m_Director;

        public string Director
        {
            get { return m_Director; }
            set { m_Director = value; }
        }

        private string m_Title;

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; }
        }

        private string m_ChapterTitle;

        public string ChapterTitle
        {
            get { return m_ChapterTitle; }
            set { m_ChapterTitle = value; }
        }

        private TimeSpan m_Duration;

        public TimeSpan Duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        private DateTime m_ReleaseDate;

        public DateTime ReleaseDate
        {
            get { return m_ReleaseDate; }
            set { m_ReleaseDate = value; }
        }
    }
}
