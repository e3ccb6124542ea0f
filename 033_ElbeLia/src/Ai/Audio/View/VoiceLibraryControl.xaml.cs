/*
 * Code-behind that reloads the voice library each time the control is loaded, using whichever view
 * model is its DataContext.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using ElbeLia.Ai.Audio.ViewModel;
using Zaldaren.Wpf.View;

namespace ElbeLia.Ai.Audio.View;

public partial class VoiceLibraryControl
{
    
    public VoiceLibraryControl() => InitializeComponent();

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (this.DataContext is not VoiceLibraryViewModel viewModel)
        {
            return;
        }
        // Clear runs before the fetch on every load, including repeated loads of the same control.
        viewModel.Clear();
        viewModel.FetchCommand.Execute(null);
    }
}
