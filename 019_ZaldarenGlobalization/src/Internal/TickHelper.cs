/*
 * Turns phase ("major") and step ("minor") ticks into a 0–100 percentage reported to an IProgress.
 * Each major tick owns 1/MajorTickThreshold of the range. Callers set MajorTickThreshold and call
 * MajorTick before each phase (the count starts at -1, so the first phase is 0), then MinorTick
 * per step. If MinorTickThreshold is 0 at MajorTick, that phase counts its steps to learn the
 * threshold for later phases.
 */
using System;
using System.Linq;
using Zaldaren.Threading;

namespace Zaldaren.Globalization.Internal
{
    internal sealed class TickHelper
    {
        private double elapsedMinorTicks = 0;
        private bool calculatingMinorTickThreshold;

        private readonly IProgress progress;
        private int elapsedMajorTicks = -1;
        private int lastUpdatePercentage = -1;

        public int MajorTickThreshold { get; set; } 
        public int MinorTickThreshold { get; set; }

        public TickHelper(IProgress progress)
        {
            this.progress = progress;
        }

        public void Reset()
        {
            elapsedMinorTicks = 0;

            MinorTickThreshold = 0;
            elapsedMajorTicks = -1;

            lastUpdatePercentage = -1;
        }

        public void MinorTick()
        {
            if (progress.Cancelled)
                throw new OperationCanceledException();

            // Example: MajorTickThreshold 4, elapsedMajorTicks 1 gives 25.
            var majorPercentage = 100d * elapsedMajorTicks / MajorTickThreshold;

            double minorPercentage;
            if (calculatingMinorTickThreshold)
            {
                MinorTickThreshold++;
                // While counting, progress within the slice follows a square-root curve, capped at
                // the full slice. With 4 phases and 10,000 steps, sqrt(100)/100 = 0.1 adds 2.5;
                // the slice fills at 1,000,000 steps.
                minorPercentage = 100d / MajorTickThreshold * Math.Min(1, Math.Sqrt(MinorTickThreshold / 100d) / 100);
            }
            else
            {
                elapsedMinorTicks++;
                // Example: 4 phases, 50 of 200 steps gives 25*50/200 = 6.25, so 25 + 6.25
                // truncates to 31.
                minorPercentage = 100d / MajorTickThreshold * elapsedMinorTicks / MinorTickThreshold;
            }

            int percentage = (int)(majorPercentage + minorPercentage);


            // Reports only when the integer changes. The stored value is uncapped, but the
            // reported one is clamped to 100 because steps may exceed the threshold.
            if (percentage != lastUpdatePercentage)
            {
                lastUpdatePercentage = percentage;
                progress.UpdateProgress(Math.Min(percentage, 100));
            }
        }

        public void MajorTick()
        {
            elapsedMinorTicks = 0;
            elapsedMajorTicks++;
            calculatingMinorTickThreshold = MinorTickThreshold == 0;
        }
    }
}
