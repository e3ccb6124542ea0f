/*
 * Creates the product item logo object for a given IProduct.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IProductItemLogoFactory
{
    IProductItemLogo Create(IProduct product);
}
