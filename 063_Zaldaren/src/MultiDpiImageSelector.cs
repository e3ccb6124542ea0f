using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

/// <summary>
/// Makes it easy to select a bitmap that is closest to the current display systems DPI values, from a collection given on construction.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
internal class MultiDpiImageSelector : NotifyPropertyChangedSource, IMultiDpiImageSelector
{
    private readonly Dictionary<Dpi, BitmapSource> bitmaps;
    private BitmapSource currentImage;

    /// <summary>
    /// Gets the selected image, for the dpi set at construction time.
    /// </summary>
    public BitmapSource CurrentImage
    {
        get => currentImage;

        private set
        {
            if (ReferenceEquals(currentImage, value))
            {
                return;
            }

            currentImage = value;
            NotifyPropertyChanged(nameof(CurrentImage));
        }
    }
    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <param name="bitmaps">Pre-defined bitmap collection with a dpi -> Bitmap relationship.</param>
    public MultiDpiImageSelector(Dictionary<Dpi, BitmapSource> bitmaps)
    {
        this.bitmaps = bitmaps;
    }

    /// <summary>
    /// Selects a valid image from the given dictionary, given a specified systemDpiCalculator.
    /// </summary>
    /// <remarks>
    /// Generally a bitmap from a smaller dpi setting will result in quicker load times.
    /// It is advised to provide bitmaps at the lowest possible resolution,
    /// however to supply assets at all common resolutions.
    /// </remarks>
    /// <param name="systemDpiCalculator">The DPI calculator used to find the dpi setting in the selector dictionary.</param>
    public void SelectImage(ISystemDpiCalculator systemDpiCalculator)
    {
        // The measured dpi is snapped to the closest known value, e.g. 110 snaps to 120 and 130
        // snaps to 120.
        Dpi dpi = FindNearestSupportedDpi(systemDpiCalculator.CalculateCurrentDpi());

        // The search starts one step above the nearest value, then walks down to 96, so a slightly
        // larger bitmap wins over a smaller one. For 120 the order is 144, 120, 96. MinValue
        // itself is never tried.
        Dpi start = dpi;
        for (Dpi index = ++start; index > Dpi.MinValue; index--)
        {
            // Missing keys and null entries are both skipped.
            if (!bitmaps.ContainsKey(index) || bitmaps[index] == null)
            {
                continue;
            }

            CurrentImage = bitmaps[index];
            return;
        }

        // Reached when no bitmap exists at or below the starting step.
        throw new ArgumentOutOfRangeException($"No images available for {dpi}");
    }

    /// <summary>
    /// Converts the given image into its .Net Framework WPF BitmapSource equivilent representation.
    /// This is useful for WPF image controls that expect this type a data source.
    /// </summary>
    /// <param name="image">The image to convert.</param>
    /// <returns>The converted image.</returns>
    protected static BitmapSource ToBitmapSource(Image image)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            // Saved as PNG to keep transparency when the image is re-decoded.
            image.Save(memoryStream, ImageFormat.Png);
            memoryStream.Position = 0;

            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the memory stream can be disposed
            // on return.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.StreamSource = memoryStream;
            bitmapImage.EndInit();
            // Freezing makes the bitmap read-only, so it can be used from a thread other than the
            // one that created it.
            bitmapImage.Freeze();
            return bitmapImage;
        }
    }

    private static Dpi FindNearestSupportedDpi(Double systemDpi)
    {
        Double bestDifference = Double.MaxValue;
        Dpi bestDpi = Dpi.MaxValue;

        foreach (Dpi dpi in Dpi.All)
        {
            Double difference = Math.Abs(systemDpi - (Double)dpi);
            // On a tie the earlier field in All is kept, so 108 picks 96 over 120.
            if (difference >= bestDifference)
            {
                continue;
            }

            bestDifference = difference;
            bestDpi = dpi;
        }

        return bestDpi;
    }
}
