/*
 * Implements the application product factory contract by producing no products, whatever product
 * metadata is supplied.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Design.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Internal
{
    internal class StorylineAppProductFactory : IApplicationProductFactory
    {
        public IList<INotifiableProduct> CreateProducts(IEnumerable<IProductMeta> sourceProductMetas)
        {
            // Ignores the input, even null, and returns an empty list.
            return [];
        }
    }
}
