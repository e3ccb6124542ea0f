/*
 * Gathers the window, pages, dialogs and helper view models it receives and exposes them as
 * read-only properties. It creates nothing itself; each property returns exactly the object passed
 * to the constructor.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

using Design.Deployment.ViewModel;
using Design.Diagnostics.ViewModel;
using Design.ViewModel;
using Wpf;

sealed class Factory : IFactory
{
    /// <summary>
    /// Every argument is stored unchanged and without null checks, so a null argument comes back as
    /// a null property.
    /// </summary>
    public Factory(
        Zaldaren.ThreeSixty.App.ViewModel.IWindow window,
        ISignInPage browserSignInPage,
        ILoadingAnimation loadingAnimation,
        IMainPage mainPage,
        ISignOutErrorPage signOutErrorPage,
        IPreferencesPage preferencesPage,
        IWindowSettings windowSettings,
        IObsoleteDialog obsoleteDialog,
        IDiagnosticsPage diagnosticsPage,
        IUpdateAppProgressLabel updateAppProgressLabel,
        ServiceTrayNotifier serviceTrayNotifier,
        ILegacyFeedbackViewModel legacyFeedbackViewModel)
    {
        Window = window;
        // The browser sign-in page is exposed only as object, so consumers cannot rely on its
        // interface through this property.
        SignInPage = browserSignInPage;
        LoadingAnimation = loadingAnimation;
        MainPage = mainPage;
        // Received as an ISignOutErrorPage but exposed as the more general IModalPage.
        SignOutErrorPage = signOutErrorPage;
        PreferencesPage = preferencesPage;
        WindowSettings = windowSettings;
        ObsoleteDialog = obsoleteDialog;
        DiagnosticsPage = diagnosticsPage;
        UpdateAppProgressLabel = updateAppProgressLabel;
        ServiceTrayNotifier = serviceTrayNotifier;
        LegacyFeedbackViewModel = legacyFeedbackViewModel;
    }

    public Zaldaren.ThreeSixty.App.ViewModel.IWindow Window { get; }
    public object SignInPage { get; }
    public ILoadingAnimation LoadingAnimation { get; }
    public IMainPage MainPage { get; }
    public IModalPage SignOutErrorPage { get; }
    public IPreferencesPage PreferencesPage { get; }
    public IWindowSettings WindowSettings { get; }
    public IObsoleteDialog ObsoleteDialog { get; }
    public IDiagnosticsPage DiagnosticsPage { get; }
    public IUpdateAppProgressLabel UpdateAppProgressLabel { get; }
    public ServiceTrayNotifier ServiceTrayNotifier { get; }
    public ILegacyFeedbackViewModel LegacyFeedbackViewModel { get; }
}
