using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zaldaren.Wpf;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// The main page's error banner for failed downloads, installs and uninstalls: it shows the
/// product error message while there is one. Dismiss hides the message until the failures change;
/// Retry runs the failed operations again, and is offered only when no restart is pending.
/// </summary>
internal sealed class InstallErrorMarquee : Marquee, IInstallErrorMarquee
{
    private readonly IProductError productError;

    public InstallErrorMarquee(IProductError productError)
    {
        this.productError = productError;
        Dismiss = new Command(productError.ClearMessage);
        Retry = new Command(() => productError.RetryAsync().ForceExceptionsToForeground(), () => productError.CanRetry);
        productError.MessageChanged += (_, _) => Update();
        Update();
    }

    public ICommand Dismiss { get; }

    public ICommand Retry { get; }

    public override Brush Background => Zaldaren.Wpf.Colors.Valencia;

    private void Update()
    {
        Text = productError.Message;
        Visibility = string.IsNullOrEmpty(productError.Message) ? Visibility.Collapsed : Visibility.Visible;
    }
}
