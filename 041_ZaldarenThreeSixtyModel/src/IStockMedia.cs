using System;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// One stock media search result. Only Id is needed to download through the service; the URL fields
/// are kept so the object matches the result JSON.
/// </summary>
public interface IStockMedia
{
  /// <summary>
  /// Gets the Pixabay ID - required for downloading via the service.
  /// </summary>
  string Id { get; }

  /// <summary>
  /// Gets the thumbnail URL.
  /// </summary>
  Uri ThumbnailUrl { get; }

  /// <summary>
  /// Gets the URL - unused. Provided for consistency with the result JSON.
  /// </summary>
  Uri DownloadUrl { get; }

  /// <summary>
  /// Gets the URL used to pingback - unused. Provided for consistency with the result JSON.
  /// </summary>
  Uri DownloadPingbackUrl { get; }

  /// <summary>
  /// Gets the name of the stock media author.
  /// </summary>
  string AuthorName { get; }

  /// <summary>
  /// Gets the absolute URL for the author's associated profile at the media provider.
  /// </summary>
  string AuthorUrl { get; }

  /// <summary>
  /// Gets the name of the media provider.
  /// </summary>
  string ProviderName { get; }

  /// <summary>
  /// Gets the name of the media provider's URL.
  /// </summary>
  string ProviderUrl { get; }
  
  /// <summary>
  /// Gets the media's height (if applicable & provided).
  /// </summary>
  int? Height { get; }

  /// <summary>
  /// Gets the media's width (if applicable & provided).
  /// </summary>
  int? Width { get; }

  /// <summary>
  /// Gets the media's duration (if applicable & provided).
  /// </summary>
  TimeSpan? Duration { get; }
}
