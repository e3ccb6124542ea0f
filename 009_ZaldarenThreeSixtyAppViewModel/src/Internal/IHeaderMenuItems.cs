
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The items of the header's menu.
/// </summary>
internal interface IHeaderMenuItems : Design.ViewModel.IMenuItems
{
}
