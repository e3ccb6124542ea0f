/*
 * Carries a caption together with cue snapshots of its state before and after a property change,
 * so handlers can compare the two states.
 */
using System;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.EventArgs
{
    /// <summary>
    /// Caption property changed event arguments.
    /// </summary>
    public sealed class CaptionPropertyChangedEventArgs : System.EventArgs
    {
        public CaptionCue PreviousState { get; }
        public CaptionCue NewState { get; }
        public Caption Caption { get; }

        public CaptionPropertyChangedEventArgs(CaptionCue previousState, CaptionCue newState, Caption caption)
        {
            PreviousState = previousState;
            NewState = newState;
            Caption = caption;
        }
    }
}
