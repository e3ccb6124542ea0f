/*
 * Bundles one editor file with the timeline services and loaded media resources for that file.
 * Initialize builds the playback, dragging, state observing and position calculation around a
 * single TimelineData, and it must run before those properties are used. Loaded captions are
 * announced through WhenCaptionsLoaded. Disposal releases the waveform renderer, the audio track
 * and that stream, and does so at most once.
 */
using System.Threading;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.TimelineDragging;
using Zaldaren.ClosedCaptionsEditor.Tools;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Zaldaren.ClosedCaptionsEditor.Waveform;
using Zaldaren.Design.ClosedCaptions;
using System;
using System.Collections.Generic;
using ClosedCaptionsEditorFile = Zaldaren.Design.ClosedCaptions.ClosedCaptionsEditorFile;

namespace Zaldaren.ClosedCaptionsEditor;

public sealed class ClosedCaptionsPackage : IDisposable
{
    /// <summary>
    /// 0 while the package is live and 1 once it is disposed; it is read and written atomically
    /// because Dispose and notifications can run on different threads.
    /// </summary>
    private int isDisposed;

    public bool CaptionsLoaded { get; set; }

    public ClosedCaptionsEditorFile File { get; }

    /// <summary>
    /// Valid only after MediaCaptionsToLoad has been assigned.
    /// </summary>
    public Dictionary<string, string> SourceCheckSums => this.MediaCaptionsToLoad.FileSource.SourceCheckSums;

    public ICaptionStateManager CaptionStateManager { get; } = new CaptionStateManager();

    public ITimelineData TimelineData { get; private set; }

    public CaptionDragger CaptionDragger { get; private set; }

    public TimelinePlayback TimelinePlayback { get; private set; }

    internal TimelineStateObserver TimelineStateObserver { get; private set; }

    public CaptionPositionCalculator CaptionPositionCalculator { get; private set; }

    internal WaveformRenderer WaveformRenderer { get; set; }

    public System.Reactive.Subjects.Subject<TimelineData> WhenCaptionsLoaded { get; } = new System.Reactive.Subjects.Subject<TimelineData>();

    public CaptionCollection MediaCaptionsToLoad { get; set; }

    internal AudioTrack AudioTrack { get; set; }

    public ClosedCaptionsPackage(ClosedCaptionsEditorFile file) => this.File = file;

    public void NotifyCaptionsLoaded(TimelineData timelineData)
    {
        // The flag check skips the notification after disposal. The catch covers Dispose finishing
        // between the check and OnNext, when the disposed subject throws ObjectDisposedException.
        if (Volatile.Read(ref this.isDisposed) == 0)
        {
            try
            {
                WhenCaptionsLoaded.OnNext(timelineData);
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }

    public void Initialize(TimelineView timelineView, MediaPlayback mediaPlayback, Action captionPositionsChanged)
    {
        var timelineData = new TimelineData(mediaPlayback, this.CaptionStateManager, new ClosedCaptionsValidator(), Zaldaren.Instances.Analytics);
        this.TimelineData = timelineData;
        // The state manager is given the timeline before any component that may call SetEditing is
        // created.
        this.CaptionStateManager.SetTimeline(timelineData);
        this.TimelinePlayback = new TimelinePlayback(timelineData, timelineView, mediaPlayback, this.WhenCaptionsLoaded);
        this.CaptionDragger = new CaptionDragger(timelineData, timelineView, this.CaptionStateManager);
        this.TimelineStateObserver = new TimelineStateObserver(timelineData, this.TimelinePlayback, timelineView, this.CaptionDragger, captionPositionsChanged);
        this.CaptionPositionCalculator = new CaptionPositionCalculator(timelineData, timelineView);
    }

    public void Dispose()
    {
        // Exchange lets only the first caller go on, so repeated or concurrent calls never release
        // the resources twice.
        if (Interlocked.Exchange(ref this.isDisposed, 1) != 0)
        {
            return;
        }
        this.WaveformRenderer?.Dispose();
        this.AudioTrack?.Dispose();
        WhenCaptionsLoaded.Dispose();
    }
}
