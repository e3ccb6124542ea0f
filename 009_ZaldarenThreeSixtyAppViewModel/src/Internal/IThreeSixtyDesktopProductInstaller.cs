
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Installs the desktop app itself, which ends this app first.
/// </summary>
internal interface IThreeSixtyDesktopProductInstaller : IProductInstaller
{
}
