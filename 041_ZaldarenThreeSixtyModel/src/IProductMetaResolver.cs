using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a resolver that returns available product meta instances.
  /// </summary>
  public interface IProductMetaResolver
  {
    /// <summary>
    /// Returns the meta for a product at a specific version.
    /// </summary>
    /// <param name="product">The product</param>
    /// <param name="version">The version</param>
    IProductMeta Get(IProduct product, System.Version version);

    /// <summary>
    /// Returns the meta for a product at all available versions.
    /// </summary>
    /// <param name="product">The product</param>
    IEnumerable<IProductMeta> GetAll(IProduct product);
  }
}
