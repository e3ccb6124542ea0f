using System;
using System.Drawing;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Picks the content library's aspect ratio for a story size.
    /// </summary>
    public static class AspectRatioHelper
    {
        /// <summary>
        /// The library ratio (4:3 or 16:9) nearest to the width-to-height ratio of
        /// <paramref name="size"/>; a tie goes to 16:9, a size without height is Unknown.
        /// For example 720x540 gives FourThree and 1280x720 gives SixteenNine.
        /// </summary>
        public static TemplateAspectRatio GetBestContentLibraryAspectRatio(Size size)
        {
            if (size.Width <= 0 || size.Height <= 0)
                return TemplateAspectRatio.Unknown;

            double ratio = (double)size.Width / size.Height;
            return Math.Abs(ratio - 4.0 / 3.0) < Math.Abs(ratio - 16.0 / 9.0)
                ? TemplateAspectRatio.FourThree
                : TemplateAspectRatio.SixteenNine;
        }
    }
}
