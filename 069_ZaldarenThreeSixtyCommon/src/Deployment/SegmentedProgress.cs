using System;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    /// <summary>
    /// Progress of an operation made of several steps of equal weight (for example an uninstall
    /// followed by an install): each step reports 0 to 100, and the whole is passed on as 0 to 100.
    /// Reset starts again with the given number of segments, the current step being the first.
    /// </summary>
    public sealed class SegmentedProgress : IProgress<int>
    {
        private readonly Action<int> report;
        private int segmentCount = 1;
        private int segment;

        public SegmentedProgress(Action<int> report)
        {
            this.report = report;
        }

        public void Reset(int segments)
        {
            segmentCount = Math.Max(1, segments);
            segment = 0;
        }

        public void NextSegment()
        {
            if (segment < segmentCount - 1)
                segment++;
        }

        public void Report(int value)
        {
            var percent = Math.Max(0, Math.Min(100, value));
            report((segment * 100 + percent) / segmentCount);
        }
    }
}
