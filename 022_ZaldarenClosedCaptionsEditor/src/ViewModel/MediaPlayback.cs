using System;
using Zaldaren.ClosedCaptionsEditor.View;
using static Zaldaren.Configuration.Instances;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel;

/// <summary>
/// Exposes the embedded browser's media state and tags time changes with a sequence ID that tells
/// caption-driven seeks apart from user seeks.
/// </summary>
public sealed class MediaPlayback : NotifyPropertyChangedSource, IMediaPlayback
{
    private readonly CefBrowserControl mediaElement;

    public MediaPlayback(CefBrowserControl mediaElement)
    {
        this.mediaElement = mediaElement;
        // Each time reported by the browser is tagged with the current SequenceId, so handlers can
        // compare it with the ID they saw when they seeked.
        mediaElement.WhenTimeChanged.Subscribe(
                time =>
                {
                    Value = time;
                    NotifyPropertyChanged(nameof(Value));
                    NotifyTimeChanged(Value, SequenceId);
                });

        mediaElement.PropertyChanged += (sender, args) =>
                               {
                                   if (args.PropertyName == nameof(mediaElement.IsPlaying))
                                   {
                                       NotifyPropertyChanged(nameof(IsPlaying));
                                   }
                               };
    }

    public event EventHandler<EventArgs.TimeChangedEventArgs>? TimeChanged;

    public TimeSpan Value { get; private set; }

    public TimeSpan Duration => mediaElement.Duration;

    // For this use-case, we don't need dependency properties
    public bool IsPlaying => mediaElement.IsPlaying;

    /// <summary>
    /// Normally, you wouldn't want to expose a sequence ID on a public interface, however since all of this is
    /// internal already, we can live with this.
    ///
    /// We use this SequenceId to determine if there has been multiple seeks since a time property was changed.  The
    /// idea behind this is that during playback we can change the selected caption, but that will seek the media
    /// element.  As a result, because the media element has frame by frame precision, it will have the exact time
    /// value needed to select the exact same caption so we can discard that event and allow the playback to continue.
    /// Conversely if the user scrubs the media position around, each seek is intentional and the entire set of
    /// captions need to be refreshed.
    /// </summary>
    public int SequenceId { get; private set; }

    public void Seek(TimeSpan time)
    {
        // Increased before seeking so the time events that follow carry the new ID.
        SequenceId++;
        mediaElement.Dispatcher.Invoke(() => { mediaElement.Seek(time); });
        // Value is not set here; it changes when the browser reports the new time.
        NotifyPropertyChanged(nameof(Value));
    }

    public void PlayPause()
    {
        // Nothing is done until the page has loaded, and the sequence ID stays as it is.
        if (!mediaElement.IsPageLoaded)
        {
            return;
        }

        // Play and pause also count as a new sequence, so later time events are not mistaken for
        // the result of an earlier seek.
        SequenceId++;
        if (mediaElement.IsNotPlaying)
        {
            mediaElement.Play();
        }
        else
        {
            mediaElement.Pause();
        }
    }

    public void Stop()
    {
        // Unlike Seek, the sequence ID is not increased and the time event carries the last known
        // Value.
        mediaElement.Stop();
        NotifyPropertyChanged(nameof(Value));
        NotifyTimeChanged(Value, SequenceId);
    }

    public void ShowDevTools()
    {
        if (!BuildConfiguration.IsDebug)
        {
            return;
        }

        mediaElement.ShowDevTools();
    }

    private void NotifyTimeChanged(TimeSpan time, int sequenceId)
    {
        OnTimeChanged(new EventArgs.TimeChangedEventArgs(time, sequenceId));
    }

    private void OnTimeChanged(EventArgs.TimeChangedEventArgs eventArgs)
    {
        TimeChanged?.Invoke(this, eventArgs);
    }
}
