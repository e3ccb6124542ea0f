using System;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a released version of a 360 product.
  /// </summary>
  public interface IProductRelease : IEquatable<IProductRelease>
  {
    /// <summary>
    /// Return the user visible name of the release.
    /// </summary>
    string Name { get; }
    
    /// <summary>
    /// Return the product family the release belongs to.
    /// </summary>
    Zaldaren.Model.ProductFamily Family { get; }
    
    /// <summary>
    /// Return the release channel the release belongs to.
    /// </summary>
    ProductChannel Channel { get; }

    /// <summary>
    /// Returns the release version.
    /// </summary>
    Version Version { get; }
    
    /// <summary>
    /// Returns the UTC date when the release was initially published.
    /// </summary>
    DateTimeOffset PublishedAt { get; }

    /// <summary>
    /// Returns the absolute URI the the human-readable release notes for the release.
    /// </summary>
    Uri ReleaseNotesUri { get; }
    
  }
}
