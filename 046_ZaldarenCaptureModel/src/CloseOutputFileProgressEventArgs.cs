/*
 * Event data with Current and Overall progress counts for CloseOutputFileProgress.
 */
using System;

namespace Zaldaren.Capture.Model
{
    public class CloseOutputFileProgressEventArgs : EventArgs
    {
        public int Current;
        public int Overall;
    }
}
