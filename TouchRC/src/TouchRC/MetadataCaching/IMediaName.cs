namespace TouchRC.MetadataCaching
{
    /// <summary>
    /// Interface for storing the name of the media, the media could be TV, movie, audio book or music
    /// </summary>
    public interface IMediaName
    {
        /// <summary>
        /// Gets or sets the name of the media
        /// </summary>
        string Name { get; set; }
    }
}
