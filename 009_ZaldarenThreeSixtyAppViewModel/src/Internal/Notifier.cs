using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Tells the user through the tray that product updates are available.
/// </summary>
internal sealed class Notifier : INotifier
{
    private readonly ITrayNotifier trayNotifier;

    public Notifier(ITrayNotifier trayNotifier)
    {
        this.trayNotifier = trayNotifier;
    }

    public void ShowUpdatesAvailable()
    {
        trayNotifier.Show(Properties.Resources.ProductUpdatesAvailable);
    }

    public void Dispose()
    {
        // The tray icon belongs to the tray notifier; this class holds nothing of its own.
    }
}
