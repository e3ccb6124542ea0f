using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ElbeLia.AssetLibrary.Controls
{
    /// <summary>
    /// Base of the library's media preview players. It follows the <see cref="IMediaPlayerHost" />
    /// in its data context: the host's play and stop requests reach <see cref="Play" /> and
    /// <see cref="Stop" />, and the player's playing state is handed back to the host.
    /// </summary>
    internal abstract class MediaPlayerUserControl : UserControl
    {
        private bool isPlaying;

        protected MediaPlayerUserControl()
        {
            DataContextChanged += OnDataContextChanged;
        }

        protected bool IsPlaying
        {
            get => isPlaying;
            set
            {
                if (isPlaying != value)
                {
                    isPlaying = value;
                    if (DataContext is IMediaPlayerHost host)
                    {
                        host.IsPlaying = value;
                    }

                    OnIsPlayingChanged();
                }
            }
        }

        protected abstract void Play();

        protected abstract void Stop();

        protected virtual void OnIsPlayingChanged()
        {
        }

        protected virtual void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is IMediaPlayerHost oldHost)
            {
                oldHost.PlayRequested -= HostOnPlayRequested;
                oldHost.StopRequested -= HostOnStopRequested;
                oldHost.PropertyChanged -= ViewModelPropertyChanged;
            }

            if (e.NewValue is IMediaPlayerHost newHost)
            {
                newHost.PlayRequested += HostOnPlayRequested;
                newHost.StopRequested += HostOnStopRequested;
                newHost.PropertyChanged += ViewModelPropertyChanged;
            }
        }

        private void HostOnPlayRequested(object sender, EventArgs e) => Play();

        private void HostOnStopRequested(object sender, EventArgs e) => Stop();
    }
}
