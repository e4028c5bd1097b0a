/*
 * Named season that holds its episode collection; ToString returns the name.
 */
namespace TouchRC.MetadataCaching
{
    public class SeasonSummary : IMediaName
    {
        public EpisodeCollection Episodes;

        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
