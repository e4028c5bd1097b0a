namespace TouchRC.Classes
{
    /// <summary>
    /// What is playing, when the PC reports a video.
    /// </summary>
    public class MediaVideo : MediaBase
    {
        public MediaVideo(MediaBase media)
            : base(media)
        {
        }
    }
}
