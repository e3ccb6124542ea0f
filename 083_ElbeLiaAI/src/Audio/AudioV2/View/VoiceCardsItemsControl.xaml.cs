/*
 * Items host that passes the uniform grid's actual width to the VoiceTabViewModel on each resize,
 * so the view model computes the column count.
 */
namespace ElbeLia.AI.Audio.AudioV2.View;

using System.Windows;
using System.Windows.Controls.Primitives;
using AudioV2.ViewModel;

public partial class VoiceCardsItemsControl
{
    public VoiceCardsItemsControl() => InitializeComponent();

    private void OnVoicesGridSizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (sender is not UniformGrid voicesGrid)
        {
            return;
        }
        if (DataContext is not VoiceTabViewModel vm)
        {
            return;
        }

        vm.CalculateNumberOfColumns(voicesGrid.ActualWidth);
    }
}
