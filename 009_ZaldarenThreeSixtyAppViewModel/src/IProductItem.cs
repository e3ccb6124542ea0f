/*
 * Declares the minimum that every product row exposes: a button, a name and a logo.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IProductItem
{
    IButton Button { get; }

    string Name { get; }

    IProductItemLogo ProductItemLogo { get; }
}
