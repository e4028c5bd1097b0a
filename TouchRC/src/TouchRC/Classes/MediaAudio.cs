namespace TouchRC.Classes
{
    /// <summary>
    /// What is playing, when the PC reports music; adds the track details.
    /// </summary>
    public class MediaAudio : MediaBase
    {
        public MediaAudio(MediaBase media)
            : base(media)
        {
        }

        public string ArtistName { get; set; }
        public string TrackName { get; set; }
        public int TotalTracks { get; set; }
    }
}
