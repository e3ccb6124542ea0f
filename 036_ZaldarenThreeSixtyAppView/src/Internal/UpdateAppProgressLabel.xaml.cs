/*
 * When loaded, asks the view model's marquee image to pick an image for the main window's DPI.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

using System.Windows;
using System.Windows.Controls;
using Zaldaren.ThreeSixty.App.ViewModel;

internal sealed partial class UpdateAppProgressLabel
{
    public UpdateAppProgressLabel()
    {
        InitializeComponent();
    }

    /// <summary>
    /// DataContext must be an IUpdateAppProgressLabel here or the cast throws.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs args)
    {
        ((IUpdateAppProgressLabel)DataContext).MarqueeImage.SelectImage(new SystemDpiCalculator(Application.Current.MainWindow));
    }
}
