/*
 * Builds the header menu's commands once, at construction, from injected services. Each command
 * either opens a page, opens a URL, signs out, checks for updates, or runs a client problem
 * simulator scenario. The only state that changes after construction is the subscription region,
 * which arrives through the session observable and is read when the profile URL is opened. The
 * simulator commands are created only when a simulator exists and the internal diagnostic tools
 * feature is on. Dispose ends the session subscription and disposes the environment toggle
 * command.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.ThreeSixty.Design.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
    /// <summary>
    /// Holds one IMenuCommand per header action. HeaderMenuItems decides which of them are shown
    /// and in what order, so changing a command here changes it everywhere it appears.
    /// </summary>
    internal sealed class HeaderMenu
        : IHeaderMenu
    {
        /// <summary>
        /// Folder below the directory of the executing assembly, combined with ThirdPartyNoticeFile
        /// when the ThirdParty command runs.
        /// </summary>
        private const string ThirdPartyLicensesFolder = "Licenses";

        private const string ThirdPartyNoticeFile = "ThirdPartyNoticeThreeSixty.html";

        /// <summary>
        /// These literal captions label the simulator commands directly, without going through
        /// Resources.
        /// </summary>
        private const string ProblemSimulatorDisconnect = "Disconnect";
        private const string ProblemSimulatorGetRefreshTokenStatus = "Get Refresh Token Status";
        private const string ProblemSimulatorGetAccessTokenStatus = "Get Access Token Status";
        private const string ProblemSimulatorExpireRefreshToken = "Expire Refresh Token";
        private const string ProblemSimulatorExpireAccessToken = "Expire Access Token";
        private const string ProblemSimulatorThrowExceptionOnSignIn = "Throw Exception On Sign-In";
        private const string ProblemSimulatorThrowExceptionOnSignOut = "Throw Exception On Sign-Out";
        private const string ProblemSimulatorDropDesktopAppConnections = "Drop All Desktop App Connections";
        private const string ProblemSimulatorDropStorylineConnections = "Drop All Storyline Connections";
        private const string ProblemSimulatorTerminateIpcChannel = "Terminate IPC Channel";
        private const string ProblemSimulatorCrashService = "Crash Service";

        /// <summary>
        /// Written only by the session subscription. Until the first session is pushed, it holds
        /// the enum's default value.
        /// </summary>
        private SubscriptionRegion subscriptionRegion;
        private readonly IUrls urls;
        private readonly IDisposable sessionObservableSubscription;
        private readonly ChangeEnvironmentMenuCommand changeEnvironmentMenuCommand;
        /// <summary>
        /// Chooses the EU profile URL only when the latest session reported SubscriptionRegion.EU.
        /// Every other region gets urls.ProfileAndAccount.
        /// </summary>
        private Uri ProductsAndAccountUri =>
            subscriptionRegion == SubscriptionRegion.EU ? urls.ProfileAndAccountEu : urls.ProfileAndAccount;

        public IMenuCommand Diagnostics { get; }

        public IMenuCommand ProfileAndAccount { get; }

        public IMenuCommand Preferences { get; }

        public IMenuCommand SignOut { get; }

        public IMenuCommand SendErrorReport { get; }

        public IMenuItem Separator { get; }

        public IMenuCommand CheckForUpdates { get; }

        public IMenuCommand ToggleStage { get; }

        public IMenuCommand ThirdParty { get; }

        /// <summary>
        /// Stays null unless a client problem simulator exists and the DiagnosticInternalTools
        /// feature is available, so readers must check it for null.
        /// </summary>
        public IHeaderMenuSimulateSignInIssues HeaderMenuSimulateSignInIssues { get; }

        public HeaderMenu(
            IUrlHandler urlHandler,
            IUrls urls,
            IMenuItemFactory menuItemFactory,
            IApplicationState applicationState,
            IPreferencesPage preferencesPage,
            IDiagnosticsPage diagnosticsPage,
            ICheckForUpdates checkForUpdates,
            IObservable<INetworkEnvironment> networkEnvironmentSettingsObservable,
            IObservable<ISession> sessionObservable)
        {
            this.urls = urls;
            // Each session pushed by the observable overwrites the stored region, and only the
            // latest one counts. The subscription is kept so that Dispose can end it.
            sessionObservableSubscription = sessionObservable.Subscribe(
                session => subscriptionRegion = session.SubscriptionRegion);

            // Each command below is created once and shared. The menu items list adds these same
            // instances rather than copies.
            Diagnostics = menuItemFactory.Create(Resources.DiagnosticsDotDotDot, new AsyncCommand(diagnosticsPage.ShowAsync));
            // The URI is passed as a delegate that reads ProductsAndAccountUri, so the region is
            // not fixed at construction. A sign-in to an EU subscription after construction still
            // opens the EU URL.
            ProfileAndAccount = menuItemFactory.Create(Resources.ProfileAndAccount, new Command(() => urlHandler.Open(() => ProductsAndAccountUri, true)));
            Preferences = menuItemFactory.Create(Resources.PreferencesDotDotDot, new Command(preferencesPage.Show));
            SignOut = menuItemFactory.Create(Resources.SignOut, new AsyncCommand(() => applicationState.SignOutAsync(isUserInitiated: true)));
            Separator = menuItemFactory.CreateSeparator();
            SendErrorReport = menuItemFactory.Create(Resources.SendErrorReport, new Command(() => { }));
            CheckForUpdates = menuItemFactory.Create(Resources.CheckForUpdates, new AsyncCommand(checkForUpdates.CheckForUpdatesAsync));

            // Both conditions must hold. Without the feature, the simulator is ignored even when
            // present, and the property stays null.
            if (applicationState.ClientProblemSimulator is not null
                && Features.DiagnosticInternalTools.IsAvailable())
            {
                // The two status commands await the scenario with ConfigureAwait(true), so that
                // MessageBox.Show runs back on the captured UI context and shows the returned
                // text. The other scenarios are fire-and-await commands whose results are
                // discarded.
                HeaderMenuSimulateSignInIssues = new HeaderMenuSimulateSignInIssues
                {
                    Disconnect = menuItemFactory.Create(
                        ProblemSimulatorDisconnect,
                        new Command(() => applicationState.ClientProblemSimulator.Disconnect())),
                    GetRefreshTokenStatus = menuItemFactory.Create(
                        ProblemSimulatorGetRefreshTokenStatus,
                        new AsyncCommand(
                            async () => MessageBox.Show(
                                await applicationState.ClientProblemSimulator
                                    .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.GetRefreshTokenStatus)
                                    .ConfigureAwait(true), "GetRefreshTokenStatus"))),
                    GetAccessTokenStatus = menuItemFactory.Create(
                        ProblemSimulatorGetAccessTokenStatus,
                        new AsyncCommand(
                            async () => MessageBox.Show(
                                await applicationState.ClientProblemSimulator
                                    .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.GetAccessTokenStatus)
                                    .ConfigureAwait(true), "GetAccessTokenStatus"))),
                    ExpireAccessToken = menuItemFactory.Create(
                        ProblemSimulatorExpireAccessToken,
                        new AsyncCommand(
                            () => applicationState.ClientProblemSimulator
                                .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.ExpireAccessToken))),
                    ExpireRefreshToken = menuItemFactory.Create(
                        ProblemSimulatorExpireRefreshToken,
                        new AsyncCommand(
                            () => applicationState.ClientProblemSimulator
                                .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.ExpireRefreshToken))),
                    ThrowExceptionOnSignIn = menuItemFactory.Create(
                        ProblemSimulatorThrowExceptionOnSignIn,
                        new AsyncCommand(
                            () => applicationState.ClientProblemSimulator
                                .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.ExceptionWhileSigningIn))),
                    ThrowExceptionOnSignOut = menuItemFactory.Create(
                        ProblemSimulatorThrowExceptionOnSignOut,
                        new AsyncCommand(
                            () => applicationState.ClientProblemSimulator
                                .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.ExceptionWhileSigningOut))),
                    DropDesktopAppConnections = menuItemFactory.Create(
                        ProblemSimulatorDropDesktopAppConnections,
                        new AsyncCommand(
                            () => applicationState.ClientProblemSimulator
                                .RunServiceScenarioAsync(ServiceProblemSimulatorScenario
                                    .DropDesktopAppConnections))),
                    DropStorylineConnections = menuItemFactory.Create(
                        ProblemSimulatorDropStorylineConnections,
                        new AsyncCommand(() => applicationState.ClientProblemSimulator
                            .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.DropStorylineConnections))),
                    TerminateIpcChannel = menuItemFactory.Create(
                        ProblemSimulatorTerminateIpcChannel,
                        new AsyncCommand(
                            () => applicationState.ClientProblemSimulator
                                .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.TerminateIpcChannel))),
                    CrashService = menuItemFactory.Create(
                        ProblemSimulatorCrashService,
                        new AsyncCommand(
                            async () =>
                            {
                                // Crashing the service ends the JSON-RPC connection, so the
                                // awaited call ends in ConnectionLostException. Only that
                                // exception is swallowed, and any other one still reaches the
                                // AsyncCommand.
                                try
                                {
                                    await applicationState.ClientProblemSimulator
                                        .RunServiceScenarioAsync(ServiceProblemSimulatorScenario.CrashService);
                                }
                                catch (global::StreamJsonRpc.ConnectionLostException)
                                {
                                    // this is the expected exception
                                }
                            }))
                };
            }

            // Kept in a field as well as in ToggleStage because it is built over the network
            // environment observable and must be disposed in Dispose.
            changeEnvironmentMenuCommand =
                new ChangeEnvironmentMenuCommand(networkEnvironmentSettingsObservable, applicationState);
            ToggleStage = changeEnvironmentMenuCommand;
            // The notice path is built each time the command runs. For example, an assembly in
            // C:\App gives C:\App\Licenses\ThirdPartyNoticeThreeSixty.html, which new Uri turns
            // into a file URI.
            ThirdParty = menuItemFactory.Create(Resources.ThirdPartyMenuItemText,
                new Command(() => urlHandler.Open(
                    new Uri(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!,
                        ThirdPartyLicensesFolder, ThirdPartyNoticeFile)),
                    true)));
        }

        /// <summary>
        /// Releases the two disposable members created in the constructor. The menu commands
        /// themselves are not disposed here.
        /// </summary>
        public void Dispose()
        {
            sessionObservableSubscription.Dispose();
            changeEnvironmentMenuCommand.Dispose();
        }
    }
}
