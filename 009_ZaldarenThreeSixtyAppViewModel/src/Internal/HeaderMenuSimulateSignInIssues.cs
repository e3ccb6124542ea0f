/*
 * Holds the eleven sign-in problem simulation commands that HeaderMenu fills through an object
 * initializer and HeaderMenuItems places into a submenu.
 */
using System.Diagnostics.CodeAnalysis;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Every property is settable and starts as null. Only HeaderMenu's initializer assigns them,
    /// so an instance created elsewhere must set each one before it is shown.
    /// </summary>
    [SuppressMessage("Performance", "CA1812:Avoid uninstantiated internal classes", Justification = "Expandable")]
    internal class HeaderMenuSimulateSignInIssues
        : IHeaderMenuSimulateSignInIssues
    {
        public IMenuCommand Disconnect { get; set; }

        public IMenuCommand GetRefreshTokenStatus { get; set; }

        public IMenuCommand GetAccessTokenStatus { get; set; }

        public IMenuCommand ExpireRefreshToken { get; set; }

        public IMenuCommand ExpireAccessToken { get; set; }

        public IMenuCommand ThrowExceptionOnSignIn { get; set; }

        public IMenuCommand ThrowExceptionOnSignOut { get; set; }

        public IMenuCommand DropDesktopAppConnections { get; set; }

        public IMenuCommand DropStorylineConnections { get; set; }

        public IMenuCommand TerminateIpcChannel { get; set; }

        public IMenuCommand CrashService { get; set; }
    }
}
