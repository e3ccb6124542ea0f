/*
 * Carries one downloaded stock media item together with its type, the search query that found it
 * and its content stream.
 */
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.StockMedia
{
    public sealed class StockMediaResult
    {
        public IStockMedia StockMedia { get; }
        public StockMediaType StockMediaType { get; }
        public string SearchQuery { get; }
        public Stream Stream { get; private set; }
        public bool IsClosed { get; private set; }
    
        public StockMediaResult(IStockMedia stockMedia, StockMediaType stockMediaType, string searchQuery, Stream stream)
        {
            StockMedia = stockMedia;
            StockMediaType = stockMediaType;
            SearchQuery = searchQuery;
            Stream = stream;
        }
    
        /// <summary>
        /// Disposes the stream, clears it and marks the result closed; a second call finds Stream
        /// null and only sets IsClosed again.
        /// </summary>
        public void CloseStream()
        {
            Stream?.Dispose();
            Stream = null;
            IsClosed = true;
        }
    }
}
