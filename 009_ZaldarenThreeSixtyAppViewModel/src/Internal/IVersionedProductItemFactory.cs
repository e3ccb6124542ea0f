/*
 * Builds a versioned product item from an installable product, a release, a logo, and a
 * pre-install callback returning Task<bool>.
 */
using Zaldaren.ThreeSixty.Common.Deployment;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IVersionedProductItemFactory
{
    IVersionedProductItem Create(
        IInstallableProduct product,
        IProductRelease productRelease,
        IProductItemLogo productItemLogo,
        Func<Task<bool>> preInstallAction);
}
