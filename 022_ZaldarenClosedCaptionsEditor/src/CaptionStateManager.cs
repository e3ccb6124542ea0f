/*
 * Tracks which caption is being edited and works out each caption's display state from it and from
 * the timeline's playhead caption. SetTimeline must be called before SetEditing, which calls back
 * into the timeline, and GetState reports Empty until it has been called. A switch of the edited
 * caption is announced on the changing stream before the affected captions refresh their state,
 * and the changed stream passes on later state changes of the current editing caption.
 */
using System.Reactive.Subjects;
using Zaldaren.ClosedCaptionsEditor.EventArgs;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using System;

namespace Zaldaren.ClosedCaptionsEditor;

public class CaptionStateManager : ICaptionStateManager
{
    private readonly Subject<EditingCaptionChangedArgs> whenEditingCaptionChanging = new Subject<EditingCaptionChangedArgs>();

    private readonly Subject<Caption> whenEditingCaptionChanged = new Subject<Caption>();

    private ITimelineData timeline;

    private IDisposable subscription;

    public IObservable<EditingCaptionChangedArgs> WhenEditingCaptionChanging => this.whenEditingCaptionChanging;

    public IObservable<Caption> WhenEditingCaptionChanged => this.whenEditingCaptionChanged;

    public Caption EditingCaption { get; private set; }

    public void SetTimeline(ITimelineData timeline)
    {
        this.timeline = timeline;
    }

    /// <summary>
    /// Order of checks: Editing needs the caption to be both the editing and the playhead caption,
    /// the playhead caption alone is Selected, and any other caption with text is Edited.
    /// </summary>
    public CaptionState GetState(Caption caption)
    {
        if (timeline == null)
        {
            return CaptionState.Empty;
        }
        Caption playheadCaption = timeline.PlayheadCaption;
        if (caption == EditingCaption && caption == playheadCaption)
        {
            return CaptionState.Editing;
        }
        if (caption == playheadCaption)
        {
            return CaptionState.Selected;
        }
        if (caption.HasText)
        {
            return CaptionState.Edited;
        }
        return CaptionState.Empty;
    }

    public void SetEditing(Caption caption)
    {
        // Only one subscription is kept, so state changes of a previously edited caption are no
        // longer passed on.
        subscription?.Dispose();
        subscription = caption.WhenCaptionStateChanged.Subscribe(delegate
        {
            if (caption.IsEditing)
            {
                whenEditingCaptionChanged.OnNext(caption);
            }
        });
        Caption editingCaption = EditingCaption;
        // EditingCaption is updated before the notifications, so listeners and StateChanged
        // handlers that call GetState already see the new caption.
        this.EditingCaption = caption;
        whenEditingCaptionChanging.OnNext(new EditingCaptionChangedArgs(editingCaption, caption));
        editingCaption?.StateChanged();
        caption.StateChanged();
        timeline.UpdatePlayheadCaption();
    }

    public void ClearEditing(Caption caption)
    {
        // Requests for a caption that is not the current one are ignored, so a late clear cannot
        // remove a newer edit.
        if (caption != EditingCaption)
        {
            return;
        }
        Caption editingCaption = EditingCaption;
        this.EditingCaption = null;
        whenEditingCaptionChanging.OnNext(new EditingCaptionChangedArgs(editingCaption, null));
        editingCaption.StateChanged();
    }
}
