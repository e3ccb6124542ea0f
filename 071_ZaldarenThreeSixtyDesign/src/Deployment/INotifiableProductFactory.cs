/*
 * Declares a factory that builds one notifiable product from product metadata and checks a mutable
 * metadata list for consistency.
 */
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.Design.Deployment
{
    public interface INotifiableProductFactory
    {
        INotifiableProduct Create(IEnumerable<IProductMeta> productMetas);

        void EnsureConsistency(List<IProductMeta> productMetas);
    }
}
