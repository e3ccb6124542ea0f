
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The image shown beside the desktop app's update progress.
/// </summary>
internal interface IUpdateAppProgressImage : IMultiDpiImageSelector
{
}
