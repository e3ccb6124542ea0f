/*
 * Converts stock and shared images into WPF ImageSource objects, disposing each source image once
 * converted.
 */
using System.Windows.Media;
using Zaldaren.Resources;
using ElbeLia.Shared;
using Zaldaren.Wpf;

namespace ElbeLia.Ai
{
    internal static class ImageHelper
    {
        internal static ImageSource GetImage(StockImages stockImage)
        {
            // The using block disposes the fetched image only after ToBitmapImage has produced the
            // returned value.
            using (var image = StockResources.GetImage(stockImage)) 
            {
                return image.ToBitmapImage();
            }
        }

        internal static ImageSource GetImage(SharedImages sharedImage)
        {
            using (var image = SR.GetTempImage(sharedImage))
            {
                return image.ToBitmapImage();
            }
        }
    }
}
