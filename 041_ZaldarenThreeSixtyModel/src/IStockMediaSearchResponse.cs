using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// One page of stock media search results.
/// </summary>
public interface IStockMediaSearchResponse
{
  /// <summary>
  /// The collection of <see cref="IStockMedia"/> results that matched the request
  /// </summary>
  IEnumerable<IStockMedia> Results { get; }

  /// <summary>
  /// An indication of whether or not there are more results available (and therefore whether or
  /// not the next page can be queried).
  /// </summary>
  bool MoreResultsAvailable { get; }
}
