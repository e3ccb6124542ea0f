/*
 * Tracks which caption is being edited on a timeline and reports each caption's CaptionState;
 * observers are told both while the editing caption is changing and after it has changed.
 */
using System.Reactive.Subjects;
using Zaldaren.ClosedCaptionsEditor.EventArgs;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using System;

namespace Zaldaren.ClosedCaptionsEditor;

public interface ICaptionStateManager
{
    void SetTimeline(ITimelineData timeline);

    CaptionState GetState(Caption caption);

    IObservable<EditingCaptionChangedArgs> WhenEditingCaptionChanging { get; }

    IObservable<Caption?> WhenEditingCaptionChanged { get; }
    
    Caption? EditingCaption { get; }
    
    void SetEditing(Caption caption);

    void ClearEditing(Caption caption);

}
