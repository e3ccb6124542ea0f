using System.Windows;
using System.Windows.Controls;
using ElbeLia.AI.Audio.ViewModel;

namespace ElbeLia.AI.Audio.View;

/// <summary>
/// Interaction logic for SfxControl.xaml
/// </summary>
public partial class SfxControl : UserControl
{
    public SfxControl()
    {
        InitializeComponent();

        // Focuses the prompt box as soon as the panel loads.
        Loaded += (_, _) => MagicTextBox.FocusTextBox();

        DataContextChanged += (_, _) =>
        {
            if (DataContext is IGenerableAiAudioService generableAiAudioService)
            {
                // Subscribes on each DataContext change; earlier handlers are not removed.
                generableAiAudioService.FocusTextRequested += (_, _) => MagicTextBox.FocusTextBox();
            }
        };
    }
}
