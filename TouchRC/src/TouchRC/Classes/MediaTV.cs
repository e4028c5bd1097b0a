namespace TouchRC.Classes
{
    /// <summary>
    /// What is playing, when the PC reports live or recorded TV.
    /// </summary>
    public class MediaTV : MediaBase
    {
        public MediaTV(MediaBase media)
            : base(media)
        {
        }
    }
}
