/*
 * Background ring image supplied at four DPI levels (96, 120, 144 and 192), which are handed to
 * the MultiDpiImageSelector base; Width reports a fixed 150 whichever bitmap is used.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Zaldaren.Bootstrapper.Application.Properties;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    internal sealed class RingBackgroundImage : MultiDpiImageSelector, IMainViewBackgroundImage
    {
        public int Width => 150;

        public RingBackgroundImage()
            : base(new Dictionary<Dpi, BitmapSource>
            {
                [Dpi.NinetySix] = ToBitmapSource(Properties.Resources.RingSmall96Dpi),
                [Dpi.OneHundredTwenty] = ToBitmapSource(Properties.Resources.RingSmall120Dpi),
                [Dpi.OneHundredFortyFour] = ToBitmapSource(Properties.Resources.RingSmall144Dpi),
                [Dpi.OneHundredNinetyTwo] = ToBitmapSource(Properties.Resources.RingSmall192Dpi)
            })
        {
        }
    }
}
