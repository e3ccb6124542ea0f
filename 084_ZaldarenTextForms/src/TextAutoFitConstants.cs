/*
 * Auto-fit scale runs from 1% to 100%; the step is 2^(1/8), about 1.0905, so eight steps make a
 * factor of 2.
 */
using System;

namespace Zaldaren.Text.Forms
{
    public static class TextAutoFitConstants
    {
        public const float AutoFitScaleMin = 0.01f;
        public const float AutoFitScaleMax = 1.0f;

        public static readonly float AutoFitScaleStep = (float)Math.Pow(2.0, 0.125);

        public const int StageScrollbarWidth = 7;

        public const int StageScrollbarPadding = 7;
    }
}
