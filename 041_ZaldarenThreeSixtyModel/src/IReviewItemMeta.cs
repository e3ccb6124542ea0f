using System;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a review item meta
  /// </summary>
  public interface IReviewItemMeta
  {
    /// <summary>
    /// Gets the associated product.
    /// </summary>
    Zaldaren.Model.Product Product { get; }

    /// <summary>
    /// Gets the meta's ID
    /// </summary>
    /// <value>
    /// The meta's ID
    /// </value>
    string Id { get; }

    /// <summary>
    /// Gets the meta's project ID
    /// </summary>
    /// <value>
    /// The meta's project ID
    /// </value>
    string ProjectId { get; }

    /// <summary>
    /// Gets the meta's title
    /// </summary>
    /// <value>
    /// The meta's title
    /// </value>
    string Title { get; }

    /// <summary>
    /// Gets the meta's URL
    /// </summary>
    /// <value>
    /// The meta's URL
    /// </value>
    Uri Url { get; }

    /// <summary>
    /// Gets the date and time the item was updated at.
    /// </summary>
    DateTimeOffset UpdatedAt { get; }

    /// <summary>
    /// Gets the thumbnail
    /// </summary>
    IApiAsset Thumbnail { get; }

    /// <summary>
    /// Gets the OS
    /// </summary>
    IPlatform Platform { get; }
  }
}
