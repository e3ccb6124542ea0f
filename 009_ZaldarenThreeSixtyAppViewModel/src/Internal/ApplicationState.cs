/*
 * Decides which top-level page the application shows (loading, sign-in, main or sign-out error)
 * and moves between them as the session changes. Sign-in, sign-out and session changes that lead
 * to a different page all go through ChangeSessionStateAsync. Under a one-slot semaphore it shows
 * the loading page, gets the new session, updates every session listener, finishes every loading
 * task for the signed-in or anonymous state, and then sets the destination page. Initialize must
 * run once, before any session change, because the listener and loading-task collections are
 * enumerated on every transition. Each page change raises PageChanged and is reported to an
 * ApplicationStateTracker that detects sign-in loops.
 */
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Common.Sessions;
using Zaldaren.ThreeSixty.Common.Startup;
using Autofac;
using Serilog;
using SerilogTracing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Utility;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ApplicationState : IApplicationState, IPageNotifications
    {
        private Page? currentPage;
        private ISession currentSession;
        private IEnumerable<ISessionListener> sessionListeners;
        private IEnumerable<ILoadingTask> loadingTasks;

        private readonly SemaphoreSlim sessionChangeSemaphore;
        private readonly ISignIn signIn;
        private readonly IIdentification identification;
        private readonly INetworkEnvironmentManager networkEnvironmentManager;
        private readonly ApplicationStateTracker stateTracker;
        private readonly ILogger logger;

        public event EventHandler<EventArgs<Page>> PageChanged;

        /// <summary>
        /// Resolved from the global container on every read. Any resolution failure returns null
        /// instead of throwing, so callers must handle null.
        /// </summary>
        public IClientProblemSimulator ClientProblemSimulator
        {
            get
            {
                try
                {
                    return ContainerFactoryBase.Container.Resolve<IClientProblemSimulator>();
                }
                catch
                {
                    return null;
                }
            }
        }

        public ApplicationState(ISignIn signIn, IIdentification identification, INetworkEnvironmentManager networkEnvironmentManager, ILogger logger)
        {
            this.signIn = signIn;
            this.identification = identification;
            this.networkEnvironmentManager = networkEnvironmentManager;
            this.logger = logger;
            // An initial count of 1 makes the semaphore a mutex that serialises session
            // transitions and the equality check in SessionChangedAsync.
            sessionChangeSemaphore = new SemaphoreSlim(1);
            stateTracker = new ApplicationStateTracker(logger);
        }

        public void Dispose()
        {
            sessionChangeSemaphore.Dispose();
            signIn.SessionChanged -= SessionChangedAsync;
        }

        public void Initialize(
            IEnumerable<ISessionListener> initialSessionListeners,
            IEnumerable<ILoadingTask> initialLoadingTasks)
        {
            // Blocks a second initialisation, which would also subscribe to SessionChanged a
            // second time.
            if (sessionListeners != null || loadingTasks != null)
            {
                throw new InvalidOperationException("ApplicationState already initialized");
            }

            sessionListeners = initialSessionListeners;
            loadingTasks = initialLoadingTasks;

            // Subscribed last, so no session event can arrive before the listeners and loading
            // tasks are stored.
            signIn.SessionChanged += SessionChangedAsync;
        }

        public Task SignInAsync(string reason)
        {
            return ChangeSessionStateAsync(() => signIn.SignInAsync(reason), CalculateNewPage);
        }

        public Task SignInAsync(string accessToken, string idToken, string refreshToken)
        {
            return ChangeSessionStateAsync(async () =>
            {
                try
                {
                    return await signIn.SignInAsync(accessToken, idToken, refreshToken).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // Logged and rethrown so that ChangeSessionStateAsync still reports the
                    // failure and falls back to the sign-in page.
                    logger.Error(ex, "Caught exception while signing in");
                    throw;
                }
            }, CalculateNewPage);
        }

        public Task SignOutAsync(bool isUserInitiated, bool force = false, bool switchEnvironment = false)
        {
            return ChangeSessionStateAsync(async () =>
            {
                try
                {
                    if (switchEnvironment)
                    {
                        // The environment switch is awaited before the sign-out call starts.
                        await networkEnvironmentManager.SwitchEnvironmentAsync().ConfigureAwait(false);
                    }

                    var session = await signIn.SignOutAsync(currentSession).ConfigureAwait(false);

                    // The remembered email is cleared only when the user asked to sign out and the
                    // result really is signed out.
                    if (isUserInitiated && !session.SignInResult.IsSignedIn)
                    {
                        identification.ClearEmailAddress();
                    }

                    return session;
                }
                catch (OidcClientException oidcClientException)
                {
                    logger.Warning(oidcClientException, "Caught exception while signing out");
                    // An OIDC failure keeps the existing session, and its result then decides the
                    // page below.
                    return currentSession;
                }
            }, result => result == SignInResult.SignedIn ? Page.SignOutError : CalculateNewPage(result));
        }

        public async Task ReloadSignInPageAsync(PageChangeReason reason)
        {
            // Runs without the semaphore: it shows the loading page, finishes loading tasks for
            // the anonymous state, then shows sign-in with the caller's reason.
            using (logger.StartActivity("ReloadSignInPageAsync for {Reason}", reason))
            {
                StartLoading();
                await FinishLoadingTasksAsync(LoadingState.StartingAnonymously).ConfigureAwait(false);
                SetCurrentPage(Page.SignIn, reason);
            }
        }

        public void DismissSignOutError()
        {
            logger.Information("Dismissing sign out error");

            // Returns to main with reason Error; the tracker gives reasons special treatment only
            // for sign-in pages.
            SetCurrentPage(Page.Main, PageChangeReason.Error);
        }

        public void StartLoading()
        {
            if (currentPage.HasValue && currentPage.Value == Page.Loading)
            {
                return;
            }

            SetCurrentPage(Page.Loading, PageChangeReason.Workflow);
        }

        private void SetCurrentPage(Page? value, PageChangeReason reason)
        {
            // Setting the page already shown does nothing: no event is raised and the tracker is
            // not told.
            if (currentPage == value)
            {
                return;
            }

            currentPage = value;
            // Every caller passes a concrete page; a null value would make .Value throw.
            NotifyPageChanged(currentPage.Value);
            stateTracker.NotifyPageChanged(currentPage, reason);
        }

        /// <summary>
        /// Handles sessions pushed by ISignIn outside an explicit sign-in or sign-out call.
        /// </summary>
        private async void SessionChangedAsync(object sender, EventArgs<ISession> args)
        {
            using (var activity = logger.StartActivity("SessionChangedAsync"))
            {
                var session = args.Value;

                activity.AddProperty("SignInResult", session?.SignInResult);
                activity.AddProperty("EmailAddress", session?.EmailAddress);
                activity.AddProperty("SubscriptionState", session?.SubscriptionState);

                try
                {
                    await sessionChangeSemaphore.WaitAsync().ConfigureAwait(false);

                    if (currentSession.IsEqual(session))
                    {
                        logger.Information("new session is equal to current session, returning.");
                        return;
                    }
                }
                finally
                {
                    // The semaphore is held only for the equality check and is released before any
                    // transition, because ChangeSessionStateAsync acquires it again and
                    // SemaphoreSlim is not reentrant.
                    sessionChangeSemaphore.Release();
                }

                logger.Information("sessions were not equal. Changing session state");

                // If the new session maps to the page already shown, only the session and its
                // listeners are updated: no loading page and no loading tasks. This path runs
                // without the semaphore. Example: a SignedIn session arriving while main is shown
                // stays on main.
                var destinationPage = CalculateNewPage(session.SignInResult);
                if (currentPage == destinationPage)
                {
                    currentSession = session;
                    await UpdateSessionListenersAsync().ConfigureAwait(false);
                    return;
                }

                // Otherwise the full transition runs with the session already received.
                await ChangeSessionStateAsync(() => Task.FromResult(args.Value), CalculateNewPage)
                    .ConfigureAwait(false);
            }
        }

        private async Task ChangeSessionStateAsync(Func<Task<ISession>> sessionTask, Func<SignInResult, Page> calculateNewPage)
        {
            using (var activity = logger.StartActivity("ChangeSessionStateAsync"))
            {
                try
                {
                    await sessionChangeSemaphore.WaitAsync().ConfigureAwait(false);

                    logger.Information("Start loading");

                    // The loading page appears before the session call, so the old page is left
                    // while the session is being obtained.
                    StartLoading();

                    Page destinationPage;
                    PageChangeReason reason;

                    try
                    {
                        currentSession = await sessionTask().ConfigureAwait(false);

                        activity.AddProperty("SignInResult", currentSession?.SignInResult);
                        activity.AddProperty("EmailAddress", currentSession?.EmailAddress);
                        activity.AddProperty("SubscriptionState", currentSession?.SubscriptionState);

                        logger.Information("session retrieved");

                        // A null session makes this throw, and the catch below turns that into the
                        // sign-in page.
                        destinationPage = calculateNewPage(currentSession.SignInResult);
                        reason = PageChangeReason.Workflow;

                        logger.Information("destination page is {DestinationPage}, updating session listeners", destinationPage);

                        await UpdateSessionListenersAsync().ConfigureAwait(false);

                        logger.Information("session listeners updated");
                    }
                    catch (Exception exception)
                    {
                        // A failure while getting the session, choosing the page or updating
                        // listeners is reported silently and logged, then leads to sign-in with
                        // reason Error. The loading tasks still run afterwards.
                        await Instances.ErrorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);
                        logger.Error(exception, "Error during session state transition (navigating to sign in page)");
                        destinationPage = Page.SignIn;
                        reason = PageChangeReason.Error;
                    }

                    try
                    {
                        logger.Information("begin finish loading");
                        // Loading tasks finish in the signed-in state only for main. Sign-in and
                        // the sign-out error page both use the anonymous state.
                        var loadingState = destinationPage == Page.Main ? LoadingState.StartingSignedIn : LoadingState.StartingAnonymously;
                        await FinishLoadingTasksAsync(loadingState).ConfigureAwait(false);

                        logger.Information("loading finished");
                    }
                    catch (Exception exception)
                    {
                        // A loading failure overrides even a successful session and falls back to
                        // sign-in.
                        await Instances.ErrorReporter.SendSilentlyAsync(exception).ConfigureAwait(false);
                        logger.Error(exception, "Error finishing loading tasks (navigating to sign in page)");
                        destinationPage = Page.SignIn;
                        reason = PageChangeReason.Error;
                    }

                    logger.Information("Setting current page to {DestinationPage}", destinationPage);
                    // The page is set while the semaphore is still held, so another transition
                    // cannot interleave with it.
                    SetCurrentPage(destinationPage, reason);
                }
                finally
                {
                    sessionChangeSemaphore.Release();
                }
            }
        }

        private Task UpdateSessionListenersAsync()
        {
            // Listeners update concurrently, and the returned task faults if any listener fails.
            return Task.WhenAll(sessionListeners.Select(listener => listener.UpdateAsync(currentSession)));
        }

        private Task FinishLoadingTasksAsync(LoadingState loadingState)
        {
            // Loading tasks run concurrently, and a failure in any one faults the whole wait.
            return Task.WhenAll(loadingTasks.Select(loadingTask => loadingTask.FinishLoadingAsync(loadingState)));
        }

        private static Page CalculateNewPage(SignInResult newSignInResult)
        {
            Page? page = null;
            // Values not listed reach Default and throw ArgumentException. If a matched case sets
            // no page, page.Value below throws.
            global::Zaldaren.ContentLibrary.ViewModel.Internal.Switch<SignInResult>.On(newSignInResult, @switch =>
            {
                @switch
                    .Case(SignInResult.SignedIn, () => page = Page.Main)
                    .Case(SignInResult.SignedOut)
                    .Case(SignInResult.SignedOutSessionClosed)
                    .Case(SignInResult.SignedOutNoConnection)
                    .Case(SignInResult.SignedOutInvalidCredentials)
                    .Case(SignInResult.SignedOutUnauthorized)
                    .Case(SignInResult.SignedOutInvalidSubscription)
                    .Case(SignInResult.SignedOutInvalidClock)
                    .Case(SignInResult.SignedOutOfflineUseNotAllowed)
                    .Case(SignInResult.SignedOutSubscriptionCanceled)
                    .Case(SignInResult.SignedOutTrialExpired)
                    .Case(SignInResult.SignedOutAccountLocked)
                    .Case(SignInResult.SignedOutRateLimited)
                    .Case(SignInResult.SignedOutError, () => page = Page.SignIn)
                    .Case(SignInResult.SignedOutProxyAuthenticationRequired, () => page = Page.SignIn)
                    .Default(() => { throw new ArgumentException(); });
            });
            return page.Value;
        }

        private void NotifyPageChanged(Page newPage)
        {
            OnPageChanged(EventArgs.Create(newPage));
        }

        private void OnPageChanged(EventArgs<Page> args)
        {
            // Copying the handler to a local means an unsubscription between the null check and
            // the invoke cannot cause a null call.
            var handler = PageChanged;
            handler?.Invoke(this, args);
        }
    }
}
