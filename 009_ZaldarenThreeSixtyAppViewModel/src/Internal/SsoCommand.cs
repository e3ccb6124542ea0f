/*
 * Runs single sign-on as a command. Execute starts an attempt without awaiting it. The attempt
 * begins the OIDC login, shows the redirect modal with a cancel callback, and on a result either
 * signs in with the returned tokens or shows an error and reloads the sign-in page.
 * activeSsoOperation marks a login in progress, so a second Execute reopens the last login address
 * instead of starting another. FinishLoadingAsync cancels a login still in progress through the
 * same token source the modal's callback uses.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Common.Startup;
using IdentityModel.OidcClient;
using ILogger = Serilog.ILogger;
using System.Net.Http;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class SsoCommand : ISsoCommand, ILoadingTask
    {
        private readonly IOidcLogin oidcLogin;
        private readonly IApplicationState applicationState;
        private readonly ISignInModalPage modalPage;
        private readonly IWindow window;
        private readonly Wpf.IWaitCursor waitCursor;
        private readonly IClockSkewChecker clockSkewChecker;
        private readonly ILogger logger;
        private Task<LoginResult> activeSsoOperation;
        private CancellationTokenSource cancellationTokenSource;

        public event EventHandler CanExecuteChanged;

        public SsoCommand(
            IOidcLogin oidcLogin,
            IApplicationState applicationState,
            ISignInModalPage modalPage,
            IWindow window,
            Wpf.IWaitCursor waitCursor,
            IClockSkewChecker clockSkewChecker,
            ILogger logger)
        {
            this.oidcLogin = oidcLogin;
            this.applicationState = applicationState;
            this.modalPage = modalPage;
            this.window = window;
            this.waitCursor = waitCursor;
            this.clockSkewChecker = clockSkewChecker;
            this.logger = logger;
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            // fire and forget
            ExecuteAsync(parameter);
        }
        
        internal async Task ExecuteAsync(object parameter)
        {
            // A login is already in flight: the last login address is reopened and the modal shown
            // again, with a callback that cancels the same token source. The finally below does
            // not run on this path, so the operation stays marked.
            if (activeSsoOperation != null)
            {
                oidcLogin.OpenLastCompletedLoginUri();

                modalPage.ShowSingleSignOnPage(() =>
                {
                    cancellationTokenSource.Cancel();
                });

                return;
            }

            try
            {
                await AttemptSignInAsync().ConfigureAwait(false);
            }
            catch (OidcClientException ex)
            {
                // OidcClientException passes through AttemptSignInAsync, whose catch filter
                // excludes it, and is handled here: a proxy problem shows the proxy modal,
                // anything else the listen-failure modal.
                await Instances.ErrorReporter.SendSilentlyAsync(ex).ConfigureAwait(false);
                logger.Error(ex, "Exception while starting SSO page");

                if (ex.ContainsProxyError())
                {
                    modalPage.ShowProxyError();
                }
                else
                {
                    modalPage.ShowUnableToListen();
                }
            }
            finally
            {
                // Cleared after success, failure or cancel alike, so the next Execute starts a
                // fresh login.
                activeSsoOperation = null;
            }
        }

        private async Task AttemptSignInAsync()
        {
            cancellationTokenSource = new CancellationTokenSource();
            // The wait cursor covers only the call that starts the login, not the wait for its
            // result.
            using (waitCursor.Show())
            {
                activeSsoOperation = oidcLogin.BeginLoginAsync(cancellationTokenSource.Token);
            }

            bool isCanceling = false;
            try
            {
                // The flag lets the catch below stay silent about an exception that follows a user
                // cancel.
                modalPage.ShowSingleSignOnPage(() =>
                {
                    isCanceling = true;
                    cancellationTokenSource.Cancel();
                });

                // ConfigureAwait(true) resumes on the captured context, so the code that follows,
                // including window.Activate on success, runs there.
                LoginResult result = await activeSsoOperation.ConfigureAwait(true);

                if (result is CanceledLoginResult)
                {
                    logger.Information("SSO sign-in operation returned canceled result: {Error}", result.Error);
                    return;
                }

                if (result.IsError)
                {
                    // A failed result is checked for clock skew so a wrong system time gets its
                    // own message instead of the generic sign-in error.
                    var clockSkewResult = await clockSkewChecker.CheckAsync().ConfigureAwait(false);
                    if (clockSkewResult == ClockSkewResult.Skewed)
                    {
                        modalPage.ShowClockSkew();
                    }
                    else
                    {
                        modalPage.ShowSignInError();
                    }
                    await applicationState.ReloadSignInPageAsync(PageChangeReason.Error).ConfigureAwait(false);
                    return;
                }

                window.Activate();

                await applicationState.SignInAsync(result.AccessToken, result.IdentityToken, result.RefreshToken)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation, whether from the modal or from FinishLoadingAsync, ends the
                // attempt without a message.
                isCanceling = true;
            }
            catch (Exception ex) when (!(ex is OidcClientException))
            {
                await Instances.ErrorReporter.SendSilentlyAsync(ex).ConfigureAwait(false);

                if (isCanceling)
                {
                    return;
                }

                logger.Error(ex, "Caught exception while waiting for login");

                modalPage.ShowNoConnection();
            }
        }

        public Task FinishLoadingAsync(LoadingState loadingState)
        {
            // Only an unfinished operation is canceled, and Cancel is skipped when it was already
            // requested; a completed task is returned either way.
            if (activeSsoOperation != null && activeSsoOperation.IsCompleted == false)
            {
                logger.Information("Canceling an active SSO sign-in operation");
                if (cancellationTokenSource.IsCancellationRequested == false)
                {
                    cancellationTokenSource.Cancel();
                }
            }

            return Task.FromResult(true);
        }
    }
}
