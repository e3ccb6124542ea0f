/*
 * Carries one overall progress percentage, computed by ProgressReporter, to ProgressUpdated
 * subscribers; the value is fixed at construction.
 */
using System;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed class ProgressPercentEventArgs : EventArgs
    {
        public int ProgressPercent { get; }

        public ProgressPercentEventArgs(int progressPercent) => ProgressPercent = progressPercent;
    }
}
