
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// A button that runs a given action; the obsolete dialog uses it to skip the upgrade.
/// </summary>
internal interface IDesktopAppObsoleteSkipUpgradeButton : ISettableVisibilityButton, Design.ViewModel.ISettableVisibilityButton
{
}
