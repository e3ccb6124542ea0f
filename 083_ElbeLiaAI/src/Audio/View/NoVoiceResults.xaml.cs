using System.Windows.Controls;

namespace ElbeLia.AI.Audio.View;

/// <summary>
/// Interaction logic for NoVoiceResults.xaml
/// </summary>
public partial class NoVoiceResults : UserControl
{
    /// <summary>
    /// Code-behind only loads the empty-results XAML.
    /// </summary>
    public NoVoiceResults()
    {
        InitializeComponent();
    }
}
