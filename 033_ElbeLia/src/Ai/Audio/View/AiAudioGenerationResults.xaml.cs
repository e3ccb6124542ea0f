/*
 * Code-behind for the generated-audio results view; clicking the track seeks the shared player to
 * the clicked position.
 */
namespace ElbeLia.Ai.Audio.View;

public partial class AiAudioGenerationResults
{
    public AiAudioGenerationResults() => InitializeComponent();

    private void Track_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        if (sender is not System.Windows.Controls.Border border)
        {
            return;
        }

        var position = e.GetPosition(border);
        // Seeks by the click's horizontal fraction of the track width; for example, a click at
        // X=50 on a 200-wide border seeks to 0.25.
        AiAudioPlayer.Instance.Seek(position.X / border.ActualWidth);
    }
}
