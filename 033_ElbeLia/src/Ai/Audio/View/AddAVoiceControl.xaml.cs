/*
 * User control whose back click finds the enclosing audio dialog up the visual tree and has its
 * view model select the voices service.
 */
using System.Windows;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using AiAudioDialog = ElbeLia.AI.Audio.View.AiAudioDialog;
using AiAudioDialogViewModel = ElbeLia.AI.Audio.ViewModel.AiAudioDialogViewModel;

namespace ElbeLia.Ai.Audio.View;

public partial class AddAVoiceControl : AnimatedUserControl
{
    public AddAVoiceControl()
    {
        InitializeComponent();
    }

    private void BackToVoicesClick(object sender, RoutedEventArgs e)
    {
        // Without that dialog or view model, the click does nothing.
        if ((VisualTreeHelperUtilities.FindVisualParent<AiAudioDialog>((this)) as FrameworkElement)?.DataContext is AiAudioDialogViewModel vm)
        {
            vm.SelectService(AiAudioServiceType.Voices);
        }
    }
}
