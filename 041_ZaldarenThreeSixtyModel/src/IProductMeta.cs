using System;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a product meta
  /// </summary>
  public interface IProductMeta : IPackageMeta, IEquatable<IProductMeta>
  {
    /// <summary>
    /// Gets the product channel
    /// </summary>
    /// <value>The product channel</value>
    ProductChannel ProductChannel { get; }

    /// <summary>
    /// Gets the product family
    /// </summary>
    /// <value>The product family</value>
    Zaldaren.Model.ProductFamily ProductFamily { get; }

    /// <summary>
    /// Gets the version
    /// </summary>
    /// <value>The version</value>
    Version Version { get; }

    /// <summary>
    /// Gets the upgrade code
    /// </summary>
    /// <value>The upgrade code</value>
    [Obsolete("Exists for backwards-compatibility with Update 6 and earlier products.")]
    Guid UpgradeCode { get; }

    /// <summary>
    /// Gets the platform
    /// </summary>
    /// <value>The platform</value>
    IPlatform Platform { get; }

    /// <summary>
    /// Gets the release notes URI
    /// </summary>
    /// <value>The release notes URI</value>
    string ReleaseNotesUri { get; }
  }
}
