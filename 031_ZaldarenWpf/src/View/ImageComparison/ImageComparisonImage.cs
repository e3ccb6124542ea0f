/*
 * An immutable pairing of a display label with the image it names.
 */
using System.Windows.Media;

namespace Zaldaren.Wpf.View.ImageComparison;

public sealed class ImageComparisonImage
{
    public ImageComparisonImage(string label, ImageSource image)
    {
        Label = label;
        Image = image;
    }

    public string Label { get; }

    public ImageSource Image { get; }
}
