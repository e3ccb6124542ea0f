/*
 * Code-behind for the voices grid. It takes its view model from the first usable DataContext, then
 * forwards grid resizes, load events and animation completion to that view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ElbeLia.Ai.Audio.ViewModel;

namespace ElbeLia.Ai.Audio.View;

public partial class AiAudioVoicesControl
{
    /// <summary>
    /// Set only once, from the first DataContext that is an AiAudioVoicesViewModel; later
    /// DataContext changes are ignored.
    /// </summary>
    private AiAudioVoicesViewModel? viewModel;
    
    public AiAudioVoicesControl() => InitializeComponent();


    protected override void OnAnimationFinished() => viewModel?.HandleAnimationFinish();

    private void OnVoicesGridSizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (sender is UniformGrid grid)
        {
            this.viewModel?.CalculateNumberOfColumns(grid.ActualWidth);
        }
    }
    

    private void AiAudioVoicesControl_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Get the voices
        ViewOption? view = this.viewModel?.SelectedView;
        // Refreshes only when the selected view is shown in the project and is not the show-all
        // view; otherwise loading fetches nothing.
        if (view is { ShowInProject: true, ShowAll: false })
        {
            this.viewModel!.Refresh();
        }
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The null check keeps the first captured view model, even if DataContext later becomes
        // something else.
        if (this.viewModel == null)
        {
            this.viewModel = this.DataContext as AiAudioVoicesViewModel;
        }
    }
}
