namespace Zaldaren.Media.Provider
{
    /// <summary>
    /// An individual result from an image search
    /// </summary>
    public sealed class ImageResult : GeneralSearchResult
    {
        /// <summary>
        /// Gets or sets the height of the image.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the width of the image.
        /// </summary>
        /// <value>The width.</value>
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the thumbnail URL.
        /// </summary>
        /// <value>The thumbnail URL.</value>
        public string tbUrl { get; set; }

        /// <summary>
        /// Gets or sets the width of the thumbnail.
        /// </summary>
        /// <value>The width of the thumbnail.</value>
        public int tbWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the thumbnail.
        /// </summary>
        /// <value>The height of the thumbnail.</value>
        public int tbHeight { get; set; }

        /// <summary>
        /// Gets or sets the original page that contains this image.
        /// </summary>
        /// <value>The original context URL.</value>
        public string OriginalContextUrl { get; set; }
    }
}
