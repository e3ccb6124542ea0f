/*
 * Play button whose bindable Audio property holds the PlayableAudio that its markup plays.
 */
using System.Windows;
using System.Windows.Controls;
using ElbeLia.Ai.Audio.ViewModel;

namespace ElbeLia.Ai.Audio.View;

public partial class PlayButton
{
    /// <summary>
    /// Registered under the name Audio, so markup binds to Audio even though this field is named
    /// AiAudioBaseProperty.
    /// </summary>
    public static readonly DependencyProperty AiAudioBaseProperty = DependencyProperty.Register(nameof(Audio), typeof(PlayableAudio), typeof(PlayButton), new PropertyMetadata());

    internal PlayableAudio Audio
    {
        get => (PlayableAudio)GetValue(AiAudioBaseProperty);
        set => SetValue(AiAudioBaseProperty, value);
    }

    public PlayButton() => this.InitializeComponent();

}
