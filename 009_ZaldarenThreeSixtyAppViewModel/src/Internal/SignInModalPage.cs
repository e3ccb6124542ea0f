/*
 * Drives one modal message for sign-in problems. Each Show method, and UpdateAsync on a session
 * change, fills Title, Text and ButtonText through the private Show helper and makes the modal
 * visible. UpdateAsync maps each listed signed-out SignInResult to a message and hides the modal
 * for any other result. The retrySignIn and onRetry fields are set before Show and decide what
 * Retry does: it runs the stored callback, then either signs in again or hides the modal and
 * reloads the sign-in page. LinkCommand handles a link parameter, opening it as a URI or showing
 * preferences.
 */
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Common.Sessions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Serilog;
using Resources = Zaldaren.Wpf.Properties.Resources;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
    internal sealed class SignInModalPage : NotifyPropertyChangedSource, ISignInModalPage, ISessionListener
    {
        private Visibility visibility;
        private string title;
        private string text;
        private string buttonText;
        /// <summary>
        /// When true, Retry calls SignInAsync again; when false it hides the modal and reloads the
        /// sign-in page. Only UpdateAsync sets it to true, for the clock, offline and proxy
        /// results.
        /// </summary>
        private bool retrySignIn;
        /// <summary>
        /// Callback set by ShowSingleSignOnPage. UpdateAsync clears it, so a message from a later
        /// session update does not invoke it.
        /// </summary>
        private Action onRetry;
        
        private readonly IUrls urls;
        private readonly ILogger logger;

        public string Title
        {
            get => title;
            private set
            {
                // The setters skip equal values so bindings are notified only on an actual change;
                // Text, ButtonText and Visibility follow the same pattern.
                if (Equals(title, value))
                    return;

                title = value;
                NotifyPropertyChanged(nameof(Title));
            }
        }

        public string Text
        {
            get { return text; }
            private set
            {
                if (Equals(text, value))
                    return;

                text = value;
                NotifyPropertyChanged(nameof(Text));
            }
        }

        public string ButtonText
        {
            get { return buttonText; }
            private set
            {
                if (Equals(buttonText, value)) return;
                buttonText = value;
                NotifyPropertyChanged(nameof(ButtonText));
            }
        }

        /// <summary>
        /// The modal has no cancel button: its visibility is always collapsed and Cancel is null.
        /// </summary>
        public Visibility CancelVisibility => Visibility.Collapsed;

        public ICommand Retry { get; }

        public ICommand Cancel => null;

        public Visibility Visibility
        {
            get => visibility;
            private set
            {
                if (Equals(visibility, value))
                    return;

                visibility = value;
                NotifyPropertyChanged(nameof(Visibility));
            }
        }

        public ICommand LinkCommand { get; }

        public SignInModalPage(IApplicationState applicationState, IPreferencesPage preferencesPage,
            IUrls urls, IUrlHandler urlHandler, ILogger logger)
        {
            this.urls = urls;
            this.logger = logger;
            Retry = new AsyncCommand(async () =>
            {
                // The callback runs before either branch, so the action stored by
                // ShowSingleSignOnPage is invoked before any sign-in or reload starts.
                onRetry?.Invoke();

                if (retrySignIn)
                {
                    logger.Information("Retrying sign in");
                    await applicationState.SignInAsync("retry").ConfigureAwait(false);
                }
                else
                {
                    logger.Information("Reloading sign in page");
                    // The modal is hidden before the reload so it is not left visible over the
                    // reloaded sign-in page.
                    Visibility = Visibility.Collapsed;
                    await applicationState.ReloadSignInPageAsync(PageChangeReason.Workflow)
                        .ConfigureAwait(false);
                }
            });
            LinkCommand =
                new Command(
                    param =>
                    {
                        // A parameter that parses as an absolute URI is opened by the URL handler;
                        // a relative string or null fails TryCreate and opens the preferences page
                        // instead.
                        if (Uri.TryCreate((string) param, UriKind.Absolute, out var uri))
                            urlHandler.Open(uri);
                        else
                            preferencesPage.Show();
                    });

            // Visibility's default enum value is Visible, so without this the modal would start
            // shown; setting Collapsed also raises the first change notification.
            Visibility = Visibility.Collapsed;
        }

        public void ShowNoConnection()
        {
            Show(global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.CouldntLoad,
                global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.NoConnection);
        }

        public void ShowUnableToListen()
        {
            Show(global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.CouldntOpenPort,
                global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.UnableToOpenPort);
        }

        public void ShowSignInError()
        {
            Show(Properties.Resources.SignInErrorTitle,
                Properties.Resources.SignInError);
        }

        public void ShowSingleSignOnPage(Action onRestart)
        {
            // The callback is kept until the next UpdateAsync clears it or another call replaces
            // it. retrySignIn is cleared so Retry reloads the sign-in page rather than signing in
            // again.
            onRetry = onRestart;
            retrySignIn = false;
            Show(Properties.Resources.YoureBeingRedirected,
                string.Empty,
                global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.StartOver);
        }

        public void ShowLoginPrompt()
        {
            Show(Properties.Resources.SessionExpired,
                Properties.Resources.YourSessionHasExpired,
                Resources.SignIn);
        }

        public void ShowProxyError()
        {
            Show(Properties.Resources.ProxyConfigurationNeeded,
                Properties.Resources.PleaseEnterProxyCredentials);
        }

        public void ShowClockSkew()
        {
            Show(Properties.Resources.IncorrectSystemTimeDetected,
                Properties.Resources.IncorrectSystemTimeErrorDetails);
        }

        public Task UpdateAsync(ISession newSession)
        {
            logger.Information("Updating Session: {NewSessionSignInResult}", newSession.SignInResult);

            var modalVisibility = Visibility.Visible;

            // Both retry settings are reset first so a callback or retry mode from an earlier
            // message cannot carry into the new one; the clock, offline and proxy branches then
            // turn retry back on.
            retrySignIn = false;
            onRetry = null;
            var signInResult = newSession.SignInResult;
            if (signInResult == SignInResult.SignedOutNoConnection)
            {
                ShowNoConnection();
            }
            else if (signInResult == SignInResult.SignedOutInvalidSubscription)
            {
                // The subscription, renewal and trial messages embed an address from IUrls in
                // their text through a format string.
                Show(Properties.Resources.NoSubscription,
                    string.Format(
                        Properties.Resources.InvalidSubscriptionFormat,
                        urls.InvalidSubscription));
            }
            else if (signInResult == SignInResult.SignedOutInvalidClock)
            {
                retrySignIn = true;
                Show(Properties.Resources.InvalidClockTitle,
                    Properties.Resources.InvalidClock);
            }
            else if (signInResult == SignInResult.SignedOutOfflineUseNotAllowed)
            {
                retrySignIn = true;
                Show(Properties.Resources.Offline,
                    Properties.Resources.PleaseConnectToTheInternet);
            }
            else if (signInResult == SignInResult.SignedOutSubscriptionCanceled)
            {
                Show(Properties.Resources.SubscriptionCanceled,
                    string.Format(Properties.Resources.SubscriptionCanceledFormat, urls.Renew));
            }
            else if (signInResult == SignInResult.SignedOutTrialExpired)
            {
                Show(Properties.Resources.TrialExpired,
                    string.Format(Properties.Resources.TrialExpiredFormat, urls.Subscribe));
            }
            else if (signInResult == SignInResult.SignedOutError)
            {
                Show(Properties.Resources.SignInErrorTitle,
                    Properties.Resources.SignInError);
            }
            else if (signInResult == SignInResult.SignedOutProxyAuthenticationRequired)
            {
                retrySignIn = true;
                ShowProxyError();
            }
            else
            {
                // Any result not listed above hides the modal.
                modalVisibility = Visibility.Collapsed;
            }

            // Show already made the modal visible in every error branch; this assignment only
            // changes anything in the collapse case.
            Visibility = modalVisibility;
            
            // Nothing is awaited, so a completed task is returned.
            return Task.FromResult(true);
        }

        private void Show(
            string title,
            string text,
            string buttonText = null)
        {
            Title = title;
            Text = text;
            // Messages given no button text get the generic Retry label; only ShowSingleSignOnPage
            // and ShowLoginPrompt pass their own.
            ButtonText = buttonText ?? global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.Retry;

            Visibility = Visibility.Visible;
        }
    }
}
