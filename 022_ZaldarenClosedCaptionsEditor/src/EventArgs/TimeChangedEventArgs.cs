/*
 * Carries a time position together with an integer sequence id supplied by whoever raises the
 * event.
 */
using System;

namespace Zaldaren.ClosedCaptionsEditor.EventArgs
{
    public class TimeChangedEventArgs : System.EventArgs
    {
        public TimeSpan Time { get; }

        public int SequenceId { get; }

        public TimeChangedEventArgs(TimeSpan time, int sequenceId)
        {
            Time = time;
            SequenceId = sequenceId;
        }
    }
}
