/*
 * Code-behind for the Nova credit banner that reports an impression through its view model when
 * loaded, and again whenever its data context changes while loaded.
 */
using System.Windows;

namespace Zaldaren.Design.Localization.View;

/// <summary>
/// Interaction logic for NovaCreditBannerControl.xaml; hosts the shared Nova credit balance banner.
/// </summary>
public partial class NovaCreditBannerControl
{
    public NovaCreditBannerControl()
    {
        InitializeComponent();

        Loaded += OnLoaded;
        DataContextChanged += OnDataContextChanged;
    }

    private void OnLoaded(object sender, RoutedEventArgs e) => TrackImpression();

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) => TrackImpression();

    private void TrackImpression()
    {
        // Skips calls made before load and any data context that is not the banner view model.
        if (!IsLoaded || DataContext is not ViewModel.NovaCreditBannerViewModel viewModel)
            return;

        viewModel.TrackImpression();
    }
}
