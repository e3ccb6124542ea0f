/*
 * Describes a fixed sign-out failure modal with both Retry and Cancel visible; Retry calls
 * SignOutAsync again and Cancel dismisses the error through the application state.
 */
using Zaldaren.ThreeSixty.App.ViewModel.Properties;
using System.Windows;
using System.Windows.Input;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class SignOutErrorPage : ISignOutErrorPage
    {
        public string Title => Properties.Resources.CouldntSignOut;

        public string Text => Properties.Resources.UnableToCommunicate;

        public string ButtonText => global::Zaldaren.ThreeSixty.App.ViewModel.Properties.Resources.Retry;

        public Visibility Visibility => Visibility.Visible;

        public Visibility CancelVisibility => Visibility.Visible;

        public ICommand Retry { get; }

        public ICommand Cancel { get; }

        public SignOutErrorPage(IApplicationState applicationState)
        {
            // Each click starts a new sign-out with the same fixed arguments; AsyncCommand runs
            // the returned task.
            Retry = new AsyncCommand(() => applicationState.SignOutAsync(true, false, false));
            Cancel = new Command(applicationState.DismissSignOutError);
        }
    }
}
