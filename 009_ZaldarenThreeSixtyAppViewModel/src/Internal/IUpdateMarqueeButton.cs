
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The update banner's button: updates the desktop app or all products.
/// </summary>
internal interface IUpdateMarqueeButton : Design.ViewModel.IButton
{
}
