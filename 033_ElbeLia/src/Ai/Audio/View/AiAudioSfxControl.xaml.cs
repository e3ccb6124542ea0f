/*
 * Code-behind that focuses the control's text box each time the control is loaded.
 */
using System.Windows;
using Wpf = Zaldaren.Wpf.View;

namespace ElbeLia.Ai.Audio.View;

public partial class AiAudioSfxControl
{
    public AiAudioSfxControl()
    {
        this.InitializeComponent();
        this.Loaded += (_, _) => MagicTextBox.FocusTextBox();
    }

}
