/*
 * Reports progress on the console, printing only when the percentage, snapped to an interval of
 * 10, exceeds the last one printed.
 */
using System;
using Zaldaren.Threading;
using Zaldaren;

namespace ElbeLia.Import.PowerPoint
{
    public sealed class CommandLineProgress : IProgress
    {
        /// <summary>
        /// Starts at 0, so a rounded 0% is never printed, and repeated or falling values are
        /// skipped.
        /// </summary>
        private int lastProgress;

        public void UpdateProgress(int progressPercentage)
        {
            progressPercentage = (int)CommonUtils.RoundToInterval(progressPercentage, 10);
            if (progressPercentage > lastProgress)
            {
                lastProgress = progressPercentage;
                Console.WriteLine($"{progressPercentage}% complete.");
            }
        }

        public void SetStatusMessage(string statusMessage)
        {
            Console.WriteLine(statusMessage);
        }

        /// <summary>
        /// Never reports cancellation, and the progress type below is ignored.
        /// </summary>
        public bool Cancelled => false;

        public void SetProgressType(ProgressType progressType)
        {
        }
    }
}
