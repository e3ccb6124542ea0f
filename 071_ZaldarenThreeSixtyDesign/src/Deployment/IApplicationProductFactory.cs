/*
 * Declares a factory that turns a sequence of product metadata entries into a list of notifiable
 * products.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface IApplicationProductFactory
    {
        IList<INotifiableProduct> CreateProducts(IEnumerable<IProductMeta> sourceProductMetas);
    }
}
