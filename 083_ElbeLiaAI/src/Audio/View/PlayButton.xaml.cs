/*
 * Code-behind for a play button that exposes a PlayableAudio through a dependency property, so
 * XAML can bind the audio to play.
 */
using ElbeLia.Ai.Audio.ViewModel;
using System.Windows;
using System.Windows.Controls;
using ElbeLia.AI.Audio.ViewModel;

namespace ElbeLia.AI.Audio.View
{
    /// <summary>
    /// Interaction logic for PlayButton.xaml
    /// </summary>
    public partial class PlayButton : UserControl
    {
        /// <summary>
        /// The field is named AiAudioBaseProperty but registers under the name Audio, which is the
        /// name bindings use; there is no default value or change callback.
        /// </summary>
        public static readonly DependencyProperty AiAudioBaseProperty = DependencyProperty.Register(
            nameof(Audio), typeof(PlayableAudio), typeof(PlayButton), new PropertyMetadata());

        internal PlayableAudio Audio
        {
            get => (PlayableAudio)GetValue(AiAudioBaseProperty);
            set => SetValue(AiAudioBaseProperty, value);
        }

        public PlayButton()
        {
            InitializeComponent();
        }
    }
}
