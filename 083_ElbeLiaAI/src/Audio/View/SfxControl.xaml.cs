/*
 * Code-behind for SfxControl that focuses its text box when loaded and whenever the bound
 * IGenerableAiAudioService raises FocusTextRequested.
 */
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

        Loaded += (_, _) => MagicTextBox.FocusTextBox();

        DataContextChanged += (_, e) =>
        {
            // Unhooking the old service stops a replaced view model from still moving focus here.
            if (e.OldValue is IGenerableAiAudioService oldService)
            {
                oldService.FocusTextRequested -= OnFocusTextRequested;
            }

            if (DataContext is IGenerableAiAudioService generableAiAudioService)
            {
                // Subscribes on each DataContext change; the previous view model's handler is removed.
                generableAiAudioService.FocusTextRequested += OnFocusTextRequested;
            }
        };
    }

    /// <summary>
    /// Handles the service's event; the sender and arguments are not used.
    /// </summary>
    private void OnFocusTextRequested(object sender, System.EventArgs e)
    {
        MagicTextBox.FocusTextBox();
    }
}
