/*
 * Auto-fits by changing the layout width: step s means width TargetSize.Width - s, so a higher
 * step gives a narrower, taller layout. Each step change rewrites Layout.Bounds and keeps its
 * location and height.
 */
using System;
using System.Drawing;

namespace Zaldaren.Text
{
    public sealed class AutoFitWidth : AutoFitBase
    {
        readonly int maxWidth;
        readonly int minWidth;

        /// <summary>
        /// With target width 300, maxWidth 400 and minWidth 100, the range is -100 to 200. Until
        /// TargetSize has a positive width, as during the constructor, the range collapses to 0.
        /// </summary>
        protected override int MinStep => TargetSize.Width <= 0 ? 0 : GetStep(maxWidth);
        protected override int MaxStep => TargetSize.Width <= 0 ? 0 : GetStep(minWidth);

        public AutoFitWidth(ILayout layout, int minWidth, int maxWidth) : base(layout)
        {
            if (minWidth <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(minWidth), minWidth, "Must be greater than 0");
            }

            if (maxWidth < minWidth)
            {
                throw new ArgumentOutOfRangeException(nameof(maxWidth), maxWidth, "Must not be less than minWidth");
            }

            this.maxWidth = maxWidth;
            this.minWidth = minWidth;
            Invalidate();
        }

        int GetWidth(int step) => TargetSize.Width - step;
        int GetStep(int width) => TargetSize.Width - width;

        protected override void OnStepChanged(int newStep) =>
            Layout.Bounds =
                new Rectangle(Layout.Bounds.Location, new Size(GetWidth(newStep), Layout.Bounds.Height));

        protected override int GetNextStep(float fillRatio)
        {
            // Widens in proportion to the overflow: width 300 at ratio 1.5 becomes 450, which is
            // step -150.
            var width = (int)(GetWidth(Step) * fillRatio);

            return GetStep(width);
        }
    }
}
