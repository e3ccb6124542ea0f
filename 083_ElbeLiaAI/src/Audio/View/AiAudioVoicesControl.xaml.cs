/*
 * Code-behind that takes its MyVoicesViewModel from the DataContext, passes the voices grid's
 * width to it so it can work out the column count, and, on load, refreshes it when the selected
 * view shows project voices but not all of them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Zaldaren.Wpf.View;
using ElbeLia.AI.Audio.ViewModel;

namespace ElbeLia.AI.Audio.View;

/// <summary>
/// Interaction logic for MyVoicesControl.xaml
/// </summary>
public partial class MyVoicesControl : AnimatedUserControl
{
    private MyVoicesViewModel? viewModel;

    public MyVoicesControl()
    {
        InitializeComponent();
    }

    private void OnVoicesGridSizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (sender is UniformGrid grid)
        {
            viewModel?.CalculateNumberOfColumns(grid.ActualWidth);
        }
    }

    private void AiAudioVoicesControl_OnLoaded(object sender, RoutedEventArgs e)
    {
        if (viewModel?.SelectedView is { ShowInProject: true, ShowAll: false })
        {
            viewModel.Refresh();
        }
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Only the first MyVoicesViewModel is kept, so later DataContext changes are ignored.
        if (viewModel == null)
        {
            viewModel = DataContext as MyVoicesViewModel;
        }
    }
}
