namespace TouchRC.MetadataCaching
{
    /// <summary>
    /// Identifies the type of imedia, that could be, tv, movie, music, audiobook
    /// </summary>
    public enum MediaType
    {
        /// <summary>
        /// TV is zero, so an unset media type reads as TV.
        /// </summary>
        TV,
        Movie        
    }
}
