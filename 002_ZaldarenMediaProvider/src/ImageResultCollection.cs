using System.Collections.Generic;
using System.Net;

namespace Zaldaren.Media.Provider
{
    /// <summary>
    /// A Google image search response.
    /// </summary>
    public sealed class ImageResultCollection : GeneralSearchResult
    {
        /// <summary>
        /// Gets or sets the cursor object.
        /// </summary>
        public Cursor Cursor { get; set; }

        /// <summary>
        /// Gets or sets the results.
        /// </summary>
        public List<ImageResult> Results { get; set; }

        /// <summary>
        /// Gets or sets the response details.
        /// </summary>
        public string ResponseDetails { get; set; }

        /// <summary>
        /// Gets or sets the response status.
        /// </summary>
        public HttpStatusCode ResponseStatus { get; set; }

        /// <summary>
        /// Gets or sets the search parameters.
        /// </summary>
        public ImageSearchParameters SearchParameters { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageResultCollection" /> class.
        /// </summary>
        public ImageResultCollection()
        {
            // Both members start non-null so the indexer, enumerator and Add can run on a new
            // collection without checks.
            this.Results = new List<ImageResult>();
            this.SearchParameters = new ImageSearchParameters();
        }

        /// <summary>
        /// Gets or sets the image result in the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>An image result</returns>
        public ImageResult this[int index]
        {
            // The indexer passes straight to the list, so an index outside 0 to Count - 1 throws
            // ArgumentOutOfRangeException.
            get { return this.Results[index]; }

            set { this.Results[index] = value; }
        }

        /// <summary>
        /// Gets an enumerator.
        /// </summary>
        /// <returns>An image result</returns>
        public IEnumerator<ImageResult> GetEnumerator()
        {
            // This public GetEnumerator lets foreach run over the collection even though the class
            // implements no enumerable interface; changing the list while enumerating throws
            // InvalidOperationException.
            return this.Results.GetEnumerator();
        }

        /// <summary>
        /// Adds the specified other collection.
        /// </summary>
        /// <param name="otherCollection">The other collection.</param>
        public void Add(ImageResultCollection otherCollection)
        {
            // A null collection, a null result list or an empty one is ignored as a whole, so the
            // cursor, parameters, details and status from an empty page never overwrite the
            // current ones.
            if (otherCollection == null || otherCollection.Results == null || otherCollection.Results.Count < 1)
                return;
            this.Results.AddRange(otherCollection.Results);
            // The cursor, search parameters and status are replaced rather than merged, so after
            // several adds they describe the most recently added page.
            this.Cursor = otherCollection.Cursor;
            this.SearchParameters = otherCollection.SearchParameters;
            // The details are joined with a comma even when this side is still null or empty, so
            // the first merge into a fresh collection yields text that starts with a comma.
            this.ResponseDetails = string.Join( ",", this.ResponseDetails, otherCollection.ResponseDetails );
            this.ResponseStatus = otherCollection.ResponseStatus;
        }
    }
}
