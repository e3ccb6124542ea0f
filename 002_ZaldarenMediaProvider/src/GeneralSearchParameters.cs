namespace Zaldaren.Media.Provider
{
    /// <summary>
    /// Generalized image search parameters.
    /// </summary>
    public class GeneralSearchParameters
    {
        /// <summary>
        /// Gets or sets the keywords to search for images.
        /// </summary>
        public string Keywords { get; set; }

        /// <summary>
        /// Gets or sets the index of the result to start at.
        /// </summary>
        public int StartIndex { get; set; }

        /// <summary>
        /// Gets or sets the desired number of results to return.
        /// </summary>
        /// <remarks>
        /// Valid values are 1 through 64.
        /// </remarks>
        /// <value>The desired result count.</value>
        public int DesiredResultCount { get; set; }
    }
}
