/*
 * Builds a notifiable product from metadata entries, or builds an in-place upgrading product from
 * separate 32-bit and 64-bit metadata lists.
 */
using Zaldaren.ThreeSixty.Model;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface IProductFactory
    {
        INotifiableProduct Create(IEnumerable<IProductMeta> productMetas);
        InPlaceUpgradingProduct CreateUpgradingProduct(List<IProductMeta> metas32, List<IProductMeta> metas64);
    }
}
