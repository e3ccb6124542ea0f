
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The progress of the desktop app's own update.
/// </summary>
internal interface ILatestDesktopProductProgressBar : Wpf.ViewModel.IProgressBar
{
}
