
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Opens the subscription page.
/// </summary>
internal interface ISubscribeButton : Design.ViewModel.IButton
{
}
