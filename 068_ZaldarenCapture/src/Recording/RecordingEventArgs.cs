/*
 * Carries event data naming a recording, and for a finished recording also the reason it finished;
 * both classes only keep the values passed to their constructors.
 */
namespace Zaldaren.Capture.Recording

{
    public sealed class RecordingEventArgs
    {
        public IRecordingBase Recording { get; }


        public RecordingEventArgs(IRecordingBase r)
        {
            this.Recording = r;
        }
    }

    public sealed class RecordingFinishedEventArgs
    {

        public IRecordingBase Recording { get; }

        public RecordingFinishedReason Reason { get; }


        public RecordingFinishedEventArgs(IRecordingBase r, RecordingFinishedReason reason)
        {
            this.Recording = r;
            this.Reason = reason;
        }
    }
}
