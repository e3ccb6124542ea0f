using System;
using System.Collections.Generic;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a 360 product
  /// </summary>
  public interface IProduct : IEquatable<IProduct>, IComparable<IProduct>
  {
    /// <summary>
    /// Gets the family
    /// </summary>
    /// <value>The family</value>
    Zaldaren.Model.ProductFamily Family { get; }

    /// <summary>
    /// Gets the channel
    /// </summary>
    /// <value>The channel</value>
    ProductChannel Channel { get; }

    /// <summary>
    /// Gets the name
    /// </summary>
    /// <value>The name</value>
    string Name { get;}

    /// <summary>
    /// Gets the state
    /// </summary>
    /// <value>The state</value>
    ProductState State { get; set; }
    
    /// <summary>
    ///     Gets the product's upgrade code (used by Windows Installer).
    /// </summary>
    Guid UpgradeCode { get; }

    /// <summary>
    /// Gets the version of the product that is installed.
    /// </summary>
    /// <remarks>
    /// Returns null if the product has not been mounted.
    /// </remarks>
    Version InstalledVersion { get; }

    /// <summary>
    /// Gets the latest available version of the product that is present in the <see cref="IAssetCache"/>.
    /// </summary>
    /// <remarks>
    /// Returns null if the product has not been mounted.
    /// </remarks>
    Version LatestAvailableVersion { get; }

    /// <summary>
    /// Gets an enumeration of all of the released versions for a product.
    /// </summary>
    IEnumerable<IProductRelease> AllVersions();

  }
}
