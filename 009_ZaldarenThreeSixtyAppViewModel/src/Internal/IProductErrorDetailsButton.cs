
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Shows the details of a product's failed operation.
/// </summary>
internal interface IProductErrorDetailsButton : Design.ViewModel.IButton
{
}
