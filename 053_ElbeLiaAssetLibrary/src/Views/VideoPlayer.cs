using System.Windows.Controls;
using System.Windows.Data;
using ElbeLia.AssetLibrary.Controls;

namespace ElbeLia.AssetLibrary.Views
{
    /// <summary>
    /// The video pane's preview player: a media element showing the host's media, played and
    /// stopped at the host's request. Written from its callers (the pane sizes it).
    /// </summary>
    internal sealed class VideoPlayer : MediaPlayerUserControl
    {
        private readonly MediaElement mediaElement = new MediaElement { LoadedBehavior = MediaState.Manual, UnloadedBehavior = MediaState.Stop };

        public VideoPlayer()
        {
            mediaElement.SetBinding(MediaElement.SourceProperty, new Binding(nameof(IMediaPlayerHost.MediaUri)));
            mediaElement.MediaEnded += (sender, e) => Stop();
            Content = mediaElement;
        }

        protected override void Play()
        {
            mediaElement.Play();
            IsPlaying = true;
        }

        protected override void Stop()
        {
            mediaElement.Stop();
            IsPlaying = false;
        }
    }
}
