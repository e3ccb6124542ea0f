using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Core
{
    /// <summary>
    /// Makes the products a service offers from the product metas of the manifest.
    /// </summary>
    public interface IServiceProductFactory
    {
        IEnumerable<IProduct> CreateProducts(IEnumerable<IProductMeta> productMetas);
    }
}
