using System.IO;

namespace TouchRC.MetadataCaching
{
    /// <summary>
    /// Interface which holds a summary of the media item, the idea is that we can
    /// have a background that is a 'friendly background' contained in the background
    /// file, when starting a new media item we would check this directory
    /// to see if there is some already existing metadata.
    /// </summary>
    /// <remarks>The idea is that when we display TV shows, there is a background
    /// for each TV programme, when it starts it looks in the background file name 'folder'
    /// to see if there are background files etc.</remarks>
    /// <example>
    /// An example TV background might be;
    /// 'C:\Program Files\TouchRC\Backgrounds\TV\theprogrammecalledsomething\backdrop.jpg
    /// </example>
    public interface IMediaSummary : IMediaName
    {
        /// <summary>
        /// Gets or sets a poster that represents a tv programme, or movie etc
        /// </summary>
        FileInfo Poster { get; set; }

        /// <summary>
        /// Gets or sets a backdrop for this tv programme, music etc
        /// </summary>
        FileInfo Backdrop { get; set; }

        /// <summary>
        /// Gets or sets a metadata file in some format, such as IMDB
        /// </summary>
        FileInfo MetadataFile { get; set; }

        /// <summary>
        /// Gets the type of this media, if its a movie or audio file
        /// </summary>
        MediaType MediaType { get; }

        /// <summary>
        /// Gets or sets the description of this movie etc
        /// </summary>
        string Description { get; set; }
    }
}
