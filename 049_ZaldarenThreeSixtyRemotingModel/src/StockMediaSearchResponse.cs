using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Remoting.Model.Internal;
using MessagePack;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Serializable version of <see cref="IStockMediaSearchResponse" />.
    /// </summary>
    [Serializable]
    [MessagePackObject(true)]
    public sealed partial class StockMediaSearchResponse : SerializableBase, IStockMediaSearchResponse
    {
        /// <summary>Constructs <see cref="StockMediaSearchResponse" />.</summary>
        /// <param name="stockMediaSearchResponse">The configuration used to instantiate the type.</param>
        public StockMediaSearchResponse(IStockMediaSearchResponse stockMediaSearchResponse)
        {
            // Wraps each result in StockMedia and materializes the list, so a lazy source sequence
            // is enumerated once here rather than during serialization.
            Results = stockMediaSearchResponse.Results.Select(stockMedia => new StockMedia(stockMedia)).ToList();
            MoreResultsAvailable = stockMediaSearchResponse.MoreResultsAvailable;
        }

        private StockMediaSearchResponse(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }

        /// <summary>
        /// Used by MessagePack, which then sets members by name. Its nested formatter lets it reach this
        /// private constructor and the private setters.
        /// </summary>
        [SerializationConstructor]
        private StockMediaSearchResponse()
        {
        }

        /// <inheritdoc cref="IStockMediaSearchResponse.Results" />
        public IEnumerable<IStockMedia> Results { get; private set; }

        /// <inheritdoc cref="IStockMediaSearchResponse.MoreResultsAvailable" />
        public bool MoreResultsAvailable { get; private set; }
    }
}
