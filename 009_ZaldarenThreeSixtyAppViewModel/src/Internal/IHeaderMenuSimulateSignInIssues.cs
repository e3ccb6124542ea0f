/*
 * Bundles eleven read-only menu commands that the header menu exposes as one nested group; each is
 * an IMenuCommand with no parameters or results at this level.
 */
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IHeaderMenuSimulateSignInIssues
{
    IMenuCommand Disconnect { get; }
    IMenuCommand GetRefreshTokenStatus { get; }
    IMenuCommand GetAccessTokenStatus { get; }
    IMenuCommand ExpireRefreshToken { get; }
    IMenuCommand ExpireAccessToken { get; }
    IMenuCommand ThrowExceptionOnSignIn { get; }
    IMenuCommand ThrowExceptionOnSignOut { get; }
    IMenuCommand DropDesktopAppConnections { get; }
    IMenuCommand DropStorylineConnections { get; }
    IMenuCommand TerminateIpcChannel { get; }
    IMenuCommand CrashService { get; }
}
