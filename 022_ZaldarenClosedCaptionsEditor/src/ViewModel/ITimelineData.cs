/*
 * Holds a timeline's caption cues and the caption under the playhead, notifying property changes
 * and playhead caption changes. The save command writes only packages whose CaptionsChanged is
 * true, taking Captions as the cues to write.
 */
using Zaldaren.ClosedCaptionsEditor.EventArgs;
using System.ComponentModel;
using Zaldaren.ClosedCaptions;
using System;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel;

public interface ITimelineData : INotifyPropertyChanged
{
    TimeSpan MediaDuration { get; }
    
    TimeSpan MinimumCaptionDuration { get; }
    
    Caption? PlayheadCaption { get; }

    bool CaptionsChanged { get; }

    IEnumerable<ICaptionCue> Captions { get; }

    IObservable<Caption> WhenPlayheadCaptionChanged { get; }

    void UpdatePlayheadCaption();

    void ClearCaptions();
    
    Caption? GetPreviousCaption(TimeSpan playheadPosition);
    
    Caption? GetNextCaption(TimeSpan playheadPosition);

    void LoadCaptions(CaptionCollection captionsToLoad, LoadCaptionsState loadingState);
}
