namespace Zaldaren.Media.Provider
{
    /// <summary>
    /// The base asset search info.
    /// </summary>
    public abstract class BaseAssetSearchInfo
    {
        /// <summary>
        /// Represents the advanced search terms for querying the web media providers
        /// </summary>
        public abstract string AdvancedSearchTerms { get; }

        /// <summary>
        /// Gets or sets the general search terms that will be queried for in the web media API
        /// </summary>
        public string SimpleSearchTerms { get; set; }

        /// <summary>
        /// Gets or sets the 'all' words.
        /// </summary>
        public string AllWords { get; set; }

        /// <summary>
        /// Gets or sets the exact phrase.
        /// </summary>
        public string ExactPhrase { get; set; }

        /// <summary>
        /// Gets or sets the 'any' words.
        /// </summary>
        public string AnyWords { get; set; }

        /// <summary>
        /// Gets or sets the 'without' words.
        /// </summary>
        public string WithoutWords { get; set; }

        /// <summary>
        /// Gets or sets the number of results requested.
        /// </summary>
        public int NumberResultsRequested { get; set; }

        /// <summary>
        /// Gets a value indicating whether use advanced search terms.
        /// </summary>
        public bool UseAdvancedSearchTerms
        {
            get
            {
                // Only the all, exact-phrase and any-word terms count here; a search that sets
                // WithoutWords alone still reports false and falls back to the simple terms.
                return !string.IsNullOrEmpty(AllWords) || !string.IsNullOrEmpty(ExactPhrase) || !string.IsNullOrEmpty(AnyWords);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to retrieve the asset information along with the HTML.
        /// </summary>
        /// <value>
        /// <c>true</c> if [retrieve asset info]; otherwise, <c>false</c>.
        /// </value>
        public bool RetrieveAssetInfo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseAssetSearchInfo"/> class.
        /// </summary>
        protected BaseAssetSearchInfo()
        {
            // Asset information is requested by default; callers that want only the HTML have to
            // clear this flag after construction.
            this.RetrieveAssetInfo = true;
        }
    }
}
