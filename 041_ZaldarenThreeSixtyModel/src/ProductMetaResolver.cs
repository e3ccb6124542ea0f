/*
 * Finds library metadata for a product with IsMatch, so family, channel and architecture must all
 * agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ThreeSixty.Model;

public sealed class ProductMetaResolver : IProductMetaResolver
{
    private readonly IProductLibrary productLibrary;

    public ProductMetaResolver(IProductLibrary productLibrary)
    {
        this.productLibrary = productLibrary;
    }

    public IProductMeta Get(IProduct product, Version version)
    {
        // Returns null when nothing matches; SingleOrDefault throws if two metas share the product
        // and version.
        return productLibrary.Metas.SingleOrDefault(meta => product.IsMatch(meta) && meta.Version == version);
    }

    public IEnumerable<IProductMeta> GetAll(IProduct product)
    {
        return productLibrary.Metas.Where(product.IsMatch);
    }
}
