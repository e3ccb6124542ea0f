using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Represents a detector for product state
  /// </summary>
  public interface IProductStateDetector
  {
    /// <summary>
    /// Detects a product state
    /// </summary>
    /// <param name="metas">The product metas</param>
    /// <param name="productFamily">The product family</param>
    /// <param name="productChannel">The product channel</param>
    /// <param name="architecture">The process architecture</param>
    /// <returns>The product state</returns>
    ProductState Detect(List<IProductMeta> metas, Zaldaren.Model.ProductFamily productFamily, ProductChannel productChannel, Architecture architecture);

    /// <summary>
    /// Detects a product state
    /// </summary>
    /// <param name="product">The product</param>
    /// <returns>The product state</returns>
    ProductState Detect(IProduct product);

    /// <summary>
    /// Determines the current installed version of the product.
    /// </summary>
    /// <returns>Version if installed or Null if not installed</returns>
    Version DetectVersion(IProduct product);

    /// <summary>
    /// Determines the current installed version of the product.
    /// </summary>
    /// <returns>Version if installed or Null if not installed</returns>
    Version DetectVersion(Zaldaren.Model.ProductFamily family, ProductChannel channel, System.Runtime.InteropServices.Architecture architecture);
  }
}
