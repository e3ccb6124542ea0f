/*
 * Groups the header menu's entries as read-only properties: menu commands, one plain separator
 * item, and a nested group of simulation commands.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IHeaderMenu
{
    IMenuCommand Diagnostics { get; }
    IMenuCommand ProfileAndAccount { get; }
    IMenuCommand Preferences { get; }
    IMenuCommand SignOut { get; }
    IMenuCommand SendErrorReport { get; }
    IMenuItem Separator { get; }
    IMenuCommand CheckForUpdates { get; }
    IMenuCommand ToggleStage { get; }
    IMenuCommand ThirdParty { get; }
    IHeaderMenuSimulateSignInIssues HeaderMenuSimulateSignInIssues { get; }
}
