/*
 * Fills the header menu's item list in a fixed order from the commands that IHeaderMenu exposes.
 * Debug builds first get the error report item and, when available, a submenu of sign-in problem
 * simulations. The staging toggle is added only when the Staging feature is on. A separator
 * follows only if something came before it, and the six standard items always end the list.
 */
using Zaldaren.Configuration;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using Zaldaren.ThreeSixty.Common;
using Zaldaren.ThreeSixty.Design.ViewModel;
using System.Linq;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class HeaderMenuItems
        : MenuItems, IHeaderMenuItems
    {
        private const string SimulateSignInIssues = "Simulate Sign-In Issues...";

        public HeaderMenuItems(
            IDispatcher dispatcher,
            IHeaderMenu headerMenu,
            IBuildConfiguration buildConfiguration,
            IApplicationState applicationState)
            : base(dispatcher)
        {
            // The debug-only block comes first, so its items appear at the top of the menu.
            if (buildConfiguration.IsDebug)
            {
                ItemsCollection.Add(headerMenu.SendErrorReport);

                // This repeats the feature check and also guards against the property being null,
                // which happens when HeaderMenu had no simulator to build the commands from.
                if (headerMenu.HeaderMenuSimulateSignInIssues is not null && Features.DiagnosticInternalTools.IsAvailable())
                {
                    var simulateSignInIssues = new SubMenu(SimulateSignInIssues, dispatcher);

                    // The submenu order groups each status query with its matching expire command,
                    // which differs from the property order in HeaderMenu.
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.Disconnect);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.GetRefreshTokenStatus);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.ExpireRefreshToken);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.GetAccessTokenStatus);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.ExpireAccessToken);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.ThrowExceptionOnSignIn);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.ThrowExceptionOnSignOut);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.DropDesktopAppConnections);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.DropStorylineConnections);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.TerminateIpcChannel);
                    simulateSignInIssues.ItemsCollection.Add(headerMenu.HeaderMenuSimulateSignInIssues.CrashService);

                    ItemsCollection.Add(simulateSignInIssues);
                }
            }

            if (Features.Staging.IsAvailable())
            {
                ItemsCollection.Add(headerMenu.ToggleStage);
            }

            // This prevents a leading separator. For example, a release build with Staging off
            // adds nothing above, so the list starts directly with ProfileAndAccount.
            if (ItemsCollection.Any())
            {
                ItemsCollection.Add(headerMenu.Separator);
            }

            // These six items are added in every configuration, and SignOut is always last.
            ItemsCollection.Add(headerMenu.ProfileAndAccount);
            ItemsCollection.Add(headerMenu.Preferences);
            ItemsCollection.Add(headerMenu.CheckForUpdates);
            ItemsCollection.Add(headerMenu.Diagnostics);
            ItemsCollection.Add(headerMenu.ThirdParty);
            ItemsCollection.Add(headerMenu.SignOut);
        }
    }
}
