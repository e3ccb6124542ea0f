/*
 * Fits laid-out content to a target height by searching over an integer step, where a higher step
 * makes the content taller. Invalidate resets the search range to the subclass limits and sets the
 * step to 0. Each Adjust call reads the current occupied height, narrows the range and picks the
 * next step. Every change of step reaches the subclass through OnStepChanged.
 */
using System;
using System.Drawing;

namespace Zaldaren.Text
{
    public abstract class AutoFitBase : IAutoFit
    {
        readonly ILayout layout;
        Size targetSize;
        int maxCurrent;
        int minCurrent;
        int step;

        public Size TargetSize
        {
            get => targetSize;
            set
            {
                if (targetSize == value)
                {
                    return;
                }

                targetSize = value;
                Invalidate();
            }
        }

        protected ILayout Layout => layout;

        protected abstract int MinStep { get; }
        protected abstract int MaxStep { get; }

        protected int Step
        {
            get => step;
            set
            {
                if (step == value)
                {
                    return;
                }

                step = value;
                OnStepChanged(step);
            }
        }

        protected AutoFitBase(ILayout layout) => this.layout = layout;

        public void Invalidate()
        {
            maxCurrent = MaxStep;
            minCurrent = MinStep;
            // Step raises OnStepChanged only when the value changes, so a reset while the step is
            // already 0 does not reapply it.
            Step = 0;
        }

        public void Adjust()
        {
            float ratio = Layout.Occupied.Height / targetSize.Height;

            // A fitting layout raises the lower bound to the current step, and an overflowing one
            // drops the upper bound just below it.
            if (ratio <= 1)
            {
                minCurrent = Math.Min(Step, maxCurrent);
            }
            else
            {
                maxCurrent = Math.Max(minCurrent, Step - 1);
            }

            // Once the bounds are adjacent or equal, the search settles on the upper bound, e.g.
            // min 4 and max 5 give step 5.
            if (maxCurrent <= minCurrent + 1)
            {
                Step = maxCurrent;
                return;
            }

            var nextStep = GetNextStep(ratio);

            // A guess outside (min, max] is replaced by the midpoint rounded up, e.g. min 0 and
            // max 10 give 5.
            if (nextStep <= minCurrent || maxCurrent < nextStep)
            {
                nextStep = (minCurrent + maxCurrent + 1) / 2;
            }

            Step = nextStep;
        }

        protected abstract void OnStepChanged(int newStep);
        protected abstract int GetNextStep(float fillRatio);
    }
}
