/*
 * Supplies the sign-in screen's view model: a built-in sign-in prompt modal, plus a separate error
 * modal passed in and exposed as ModalPage. UpdateAsync shows the icon only when the session was
 * closed, then hands the session to the inner modal, which chooses its text by the same test. The
 * inner modal's button runs the injected SSO command, and CreateZaldarenId opens the
 * account-creation address from IUrls.
 */
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Zaldaren.ThreeSixty.Common.Sessions;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Resources = Zaldaren.Wpf.Properties.Resources;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    using Resources = global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources;
    internal sealed class SignInPage : NotifyPropertyChangedSource, ISignInPage
    {
        /// <summary>
        /// Fixed-layout prompt: always visible, no cancel button, a sign-in label, and Retry bound
        /// to the injected SSO command.
        /// </summary>
        private sealed class SignInModalImpl : NotifyPropertyChangedSource, IModalPage, ISessionListener
        {
            private string title;
            private string text;

            public string Title
            {
                get { return title; }
                set
                {
                    if (Equals(title, value))
                    {
                        return;
                    }

                    title = value;
                    NotifyPropertyChanged(nameof(Title));
                }
            }

            public string Text
            {
                get { return text; }
                set
                {
                    if (Equals(text, value))
                    {
                        return;
                    }

                    text = value;
                    NotifyPropertyChanged(nameof(Text));
                }
            }

            public string ButtonText => Resources.SignIn;

            public Visibility Visibility => Visibility.Visible;

            public Visibility CancelVisibility => Visibility.Collapsed;

            public ICommand Retry { get; }

            public ICommand Cancel => null;

            public SignInModalImpl(ISsoCommand ssoCommand)
            {
                Retry = ssoCommand;
            }

            public async Task UpdateAsync(ISession newSession)
            {
                // The title is the same for every result; only the text changes, to ToKeepSecure
                // for a closed session and ClickToLaunchBrowser otherwise.
                Title = Properties.Resources.SignInToZaldarenThreeSixty;
                if (Equals(newSession.SignInResult, SignInResult.SignedOutSessionClosed))
                {
                    Text = Properties.Resources.ToKeepSecure;
                    return;
                }

                Text = Properties.Resources.ClickToLaunchBrowser;

                // so this can be awaited
                await Task.FromResult(true).ConfigureAwait(false);
            }
        }

        private readonly SignInModalImpl signInModalImpl;
        /// <summary>
        /// The error modal is only held and exposed through ModalPage; this class never updates it.
        /// </summary>
        private readonly ISignInModalPage modalPage;

        public IModalPage ModalPage => modalPage;

        private Visibility iconVisibility;
        
        public Visibility IconVisibility
        {
            get => iconVisibility;
            set
            {
                if (Equals(iconVisibility, value))
                    return;

                iconVisibility = value;
                NotifyPropertyChanged(nameof(IconVisibility));
            }
        }

        public IModalPage SignInModal => signInModalImpl;

        public ICommand CreateZaldarenId { get; }

        public SignInPage(ISignInModalPage modalPage, IUrlHandler urlHandler, IUrls urls, ISsoCommand ssoCommand)
        {
            this.modalPage = modalPage;
            
            signInModalImpl = new SignInModalImpl(ssoCommand);

            CreateZaldarenId = new Command(() => urlHandler.Open(urls.CreateZaldarenId));
        }

        public async Task UpdateAsync(ISession newSession)
        {
            // The icon is visible only for SignedOutSessionClosed and collapsed for every other
            // result; the inner modal's text is updated after it.
            IconVisibility = newSession.SignInResult == SignInResult.SignedOutSessionClosed
                ? Visibility.Visible
                : Visibility.Collapsed;
            
            await signInModalImpl.UpdateAsync(newSession).ConfigureAwait(false);
        }
    }
}
