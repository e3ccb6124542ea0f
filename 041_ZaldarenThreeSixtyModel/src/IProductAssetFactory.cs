using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents an asset factory for products
  /// </summary>
  public interface IProductAssetFactory : IPackageAssetFactory<IProductMeta>
  {
    /// <summary>
    /// Deletes any packages not reachable from the the given product meta versions.
    /// </summary>
    /// <param name="productMetas">The product metas on which to look for reachable products.</param>
    void DeletePackagesUnreachableFrom(IEnumerable<IProductMeta> productMetas);
  }
}
