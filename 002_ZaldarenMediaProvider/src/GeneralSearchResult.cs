namespace Zaldaren.Media.Provider
{
    /// <summary>
    /// A generic search result.
    /// </summary>
    public class GeneralSearchResult
    {
        /// <summary>
        /// Gets or sets the Url of the image.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// Does not contain HTML markup
        /// </summary>
        public string TitleNoFormatting { get; set; }
    }
}
