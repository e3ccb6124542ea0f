using System.Collections.Generic;

using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Its formatter is nested in it so it can use the private constructor and private setters.
/// Keys are member names, so renaming a property changes the wire format.
/// </summary>
[MessagePackObject(true)]
public sealed partial class StockMediaSearchResponse : IStockMediaSearchResponse
{
    public StockMediaSearchResponse(List<StockMedia> results, bool moreResults)
    {
        Results = results;
        MoreResultsAvailable = moreResults;
    }

    /// <summary>
    /// Only serializers use this. It leaves both properties unset until they are filled in.
    /// </summary>
    [SerializationConstructor]
    private StockMediaSearchResponse()
    {
    }

    /// <summary>
    /// Json.NET rejects a payload where "results" is missing or null.
    /// </summary>
    [JsonProperty("results", Required = Required.Always)]
    public List<StockMedia> Results { get; private set; }

    [JsonProperty("more_results", Required = Required.Always)]
    public bool MoreResultsAvailable { get; private set; }

    #region IStockMediaSearchResponse

    /// <summary>
    /// The same list, exposed through the interface. It is ignored so MessagePack does not write it
    /// as a second key.
    /// </summary>
    [IgnoreMember] IEnumerable<IStockMedia> IStockMediaSearchResponse.Results => Results;

    #endregion IStockMediaSearchResponse
}
