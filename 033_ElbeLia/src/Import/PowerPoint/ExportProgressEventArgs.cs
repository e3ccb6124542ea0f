/*
 * Event data carrying export progress as a Current count against a Max, both fixed at
 * construction.
 */
using System;

namespace ElbeLia.Import.PowerPoint
{
    public sealed class ExportProgressEventArgs : EventArgs
    {
        public int Current { get; }

        public int Max { get; }

        public ExportProgressEventArgs(int current, int max)
        {
            Current = current;
            Max = max;
        }
    }
}
