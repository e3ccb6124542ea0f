/*
 * Code-behind that only initializes the no-results view's markup.
 */
namespace ElbeLia.Ai.Audio.View;

public partial class NoVoiceResults
{
    public NoVoiceResults() => InitializeComponent();
}
