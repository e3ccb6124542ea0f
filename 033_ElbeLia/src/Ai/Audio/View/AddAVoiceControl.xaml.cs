using System.Windows;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace ElbeLia.Ai.Audio.View;

public partial class AddAVoiceControl : AnimatedUserControl
{
    public AddAVoiceControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Walks up the visual tree to the enclosing AiAudioDialog; nothing happens if the control is
    /// hosted outside one or its DataContext is another type.
    /// </summary>
    private void BackToVoicesClick(object sender, RoutedEventArgs e)
    {
        if ((VisualTreeHelperUtilities.FindVisualParent<AiAudioDialog>((this)) as FrameworkElement)?.DataContext is ViewModel.AiAudioDialogViewModel vm)
        {
            // Switching the dialog's selected service back to Voices.
            vm.SelectService(AiAudioServiceType.Voices);
        }
    }
}
