/*
 * Code-behind for the Nova credits usage banner that reports an impression through its view model
 * on load, and again on each data context change while loaded.
 */
using System.Windows;

namespace Zaldaren.Design.Localization.View;

/// <summary>
/// Interaction logic for NovaCreditsUsageBannerControl.xaml; hosts the Nova credits usage banner.
/// </summary>
public partial class NovaCreditsUsageBannerControl
{
    public NovaCreditsUsageBannerControl()
    {
        InitializeComponent();

        Loaded += OnLoaded;
        DataContextChanged += OnDataContextChanged;
    }

    private void OnLoaded(object sender, RoutedEventArgs e) => TrackImpression();

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) => TrackImpression();

    private void TrackImpression()
    {
        // Changes made before load, or to an unrelated data context, record nothing.
        if (!IsLoaded || DataContext is not ViewModel.NovaCreditsUsageBannerViewModel viewModel)
            return;

        viewModel.TrackImpression();
    }
}
