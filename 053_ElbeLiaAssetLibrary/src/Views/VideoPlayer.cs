using System;
using System.Windows.Controls;
using ElbeLia.AssetLibrary.Controls;

namespace ElbeLia.AssetLibrary.Views
{
    /// <summary>
    /// The video preview: it opens the media of the <see cref="IMediaPlayerHost" /> in its data
    /// context, plays and stops it on the host's requests, and reports when the video has loaded.
    /// </summary>
    internal sealed class VideoPlayer : MediaPlayerUserControl, IDisposable
    {
        private readonly MediaElement mediaElement = new MediaElement
        {
            LoadedBehavior = MediaState.Manual,
            UnloadedBehavior = MediaState.Manual
        };

        public VideoPlayer()
        {
            Content = mediaElement;
            mediaElement.MediaOpened += (sender, e) => VideoLoaded?.Invoke(this, EventArgs.Empty);
            mediaElement.MediaEnded += (sender, e) =>
            {
                mediaElement.Stop();
                IsPlaying = false;
            };
            DataContextChanged += (sender, e) =>
            {
                mediaElement.Source = (e.NewValue as IMediaPlayerHost)?.MediaUri;
                // Opens the media on its first frame without playing it.
                mediaElement.Pause();
            };
        }

        public event EventHandler VideoLoaded;

        protected override void Play()
        {
            mediaElement.Play();
            IsPlaying = true;
        }

        protected override void Stop()
        {
            mediaElement.Pause();
            IsPlaying = false;
        }

        public void Dispose()
        {
            mediaElement.Close();
        }
    }
}
