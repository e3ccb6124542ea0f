/*
 * Auto-fits text by scaling it: step s means scale scaleStep^s, which is applied through
 * Layout.SetScale. The constructor keeps minScale in (0, 1] and maxScale at least 1, so step 0
 * (scale 1) always lies inside the search range.
 */
using System;

namespace Zaldaren.Text
{
    public sealed class AutoFitScale : AutoFitBase
    {
        readonly float scaleStep;
        readonly float maxScale;
        readonly float minScale;
        readonly ScaleStyle scaleStyle;

        /// <summary>
        /// Truncates the logarithm toward zero, e.g. scaleStep 1.1 with maxScale 2 gives step 7,
        /// and minScale 0.5 gives step -7.
        /// </summary>
        protected override int MinStep => GetStep(minScale);
        protected override int MaxStep => GetStep(maxScale);

        public AutoFitScale(ILayout layout, float scaleStep, float minScale, float maxScale, ScaleStyle scaleStyle) :
            base(layout)
        {
            if (scaleStep <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(scaleStep), scaleStep, "Must be greater than 0");
            }

            if (maxScale < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(maxScale), maxScale, "Must not be less than 1");
            }

            if (1 < minScale)
            {
                throw new ArgumentOutOfRangeException(nameof(minScale), minScale, "Must not be greater than 1");
            }

            if (minScale <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(minScale), minScale, "Must be greater than 0");
            }

            this.scaleStep = scaleStep;
            this.maxScale = maxScale;
            this.minScale = minScale;
            this.scaleStyle = scaleStyle;
            // Called here, after the fields are assigned, because the step limits depend on
            // scaleStep, minScale and maxScale.
            Invalidate();
        }

        float GetScale(int s) => (float)Math.Pow(scaleStep, s);
        int GetStep(float f) => (int)Math.Log(f, scaleStep);

        protected override void OnStepChanged(int newStep) => Layout.SetScale(GetScale(newStep), scaleStyle);

        protected override int GetNextStep(float fillRatio)
        {
            var prevScale = GetScale(Step);
            // Treats occupied height as growing with the square of the scale, so the new scale is
            // the old one divided by sqrt(ratio); ratio 4 at scale 1 gives 0.5.
            var sqScale = (float)Math.Sqrt(prevScale * prevScale / fillRatio);

            return GetStep(sqScale);
        }
    }
}
