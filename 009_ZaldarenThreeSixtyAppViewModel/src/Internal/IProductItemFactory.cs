/*
 * Turns an IProduct into a product item that supports equality comparison.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IProductItemFactory
{
    IEquatableProductItem Create(IProduct product);
}
