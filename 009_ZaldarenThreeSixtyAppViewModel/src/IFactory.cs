/*
 * Gathers in one place the view models for the app window, its pages, dialogs, window settings,
 * update progress label and feedback.
 */
using Zaldaren.ThreeSixty.Design.Deployment.ViewModel;
using Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IFactory
{
    IWindow Window { get; }

    /// <summary>
    /// This property is typed only as object, unlike the other pages, so consumers get no known
    /// interface for the sign-in page.
    /// </summary>
    object SignInPage { get; }

    ILoadingAnimation LoadingAnimation { get; }

    IMainPage MainPage { get; }

    IModalPage SignOutErrorPage { get; }

    IPreferencesPage PreferencesPage { get; }

    IWindowSettings WindowSettings { get; }

    IObsoleteDialog ObsoleteDialog { get; }

    Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel.IDiagnosticsPage DiagnosticsPage { get; }

    IUpdateAppProgressLabel UpdateAppProgressLabel { get; }

    ILegacyFeedbackViewModel LegacyFeedbackViewModel { get; }
}
