/*
 * Carries one progress step, as a Count total, a Current position and Status text, and inherits
 * Cancel so handlers can ask the sender to stop.
 */
using System.ComponentModel;

namespace Zaldaren.Capture.Recording
{
    public sealed class ProgressCancelEventArgs : CancelEventArgs
    {
        public int Count { get; set; }
        public int Current { get; set; }
        public string Status { get; set; }
        public ProgressCancelEventArgs(int count, int current, string status)
        {
            Count = count;
            Current = current;
            Status = status;
        }
    }
}
