namespace Zaldaren.Media.Provider
{
    /// <summary>
    /// Represents the cursor as part of ImageResult
    /// </summary>
    public sealed class Cursor
    {
        /// <summary>
        /// Gets or sets the starting index of the collection.
        /// </summary>
        public int Start { get; set; }

        /// <summary>
        /// Gets or sets the estimated total number of results available
        /// </summary>
        public int EstimatedResultCount { get; set; }

        /// <summary>
        /// Gets or sets the current page index.
        /// </summary>
        public int CurrentPageIndex { get; set; }
         
        /// <summary>
        /// Gets or sets the actual Url to help retrieve more results
        /// </summary>
        public string MoreResultsUrl { get; set; }
    }
}
