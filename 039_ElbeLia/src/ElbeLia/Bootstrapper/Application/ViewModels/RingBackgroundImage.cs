/*
 * Supplies the ring background image in four DPI variants and fixes its width.
 */
using System.Collections.Generic;
using ElbeLia.Bootstrapper.Application.Properties;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal sealed class RingBackgroundImage : MultiDpiImageSelector, IMainViewBackgroundImage
    {
        /// <summary>
        /// Each resource bitmap is converted and keyed by its DPI, so the base selector can pick
        /// the variant that matches the display.
        /// </summary>
        public RingBackgroundImage() : base(
            new Dictionary<Dpi, System.Windows.Media.Imaging.BitmapSource>
                {
                    [Dpi.NinetySix] = ToBitmapSource(Resources.RingSmall96Dpi),
                    [Dpi.OneHundredTwenty] = ToBitmapSource(Resources.RingSmall120Dpi),
                    [Dpi.OneHundredFortyFour] = ToBitmapSource(Resources.RingSmall144Dpi),
                    [Dpi.OneHundredNinetyTwo] = ToBitmapSource(Resources.RingSmall192Dpi)
                })
        {
        }

        /// <summary>
        /// Fixed width of 150, whichever DPI variant is selected.
        /// </summary>
        public int Width => 150;
    }
}
