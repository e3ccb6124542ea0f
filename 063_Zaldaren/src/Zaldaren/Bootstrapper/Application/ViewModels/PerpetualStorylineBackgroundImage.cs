/*
 * Supplies the main-view background image for this theme. It hands the base class one bitmap per
 * DPI level, each converted from its resource with ToBitmapSource once, at construction.
 */
using System.Collections.Generic;
using Zaldaren.Bootstrapper.Application.Properties;

namespace Zaldaren.Bootstrapper.Application.ViewModels
{
    internal sealed class PerpetualStorylineBackgroundImage : MultiDpiImageSelector, IMainViewBackgroundImage
    {
        public PerpetualStorylineBackgroundImage() : base(new Dictionary<Dpi, System.Windows.Media.Imaging.BitmapSource>
        {
            [Dpi.NinetySix] = ToBitmapSource(Properties.Resources.StorylinePerpetualRingSmall96Dpi),
            [Dpi.OneHundredTwenty] = ToBitmapSource(Properties.Resources.StorylinePerpetualRingSmall120Dpi),
            [Dpi.OneHundredFortyFour] = ToBitmapSource(Properties.Resources.StorylinePerpetualRingSmall144Dpi),
            [Dpi.OneHundredNinetyTwo] = ToBitmapSource(Properties.Resources.StorylinePerpetualRingSmall192Dpi)
        })
        {
        }

        /// <summary>
        /// The width is fixed at 215 regardless of which DPI bitmap is used.
        /// </summary>
        public int Width => 215;
    }
}
