/*
 * Supplies the application icon as an image source and as a separate Icon256 bitmap.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zaldaren.Wpf;

public interface IApplicationIcon
{
    ImageSource Icon { get; }

    BitmapSource Icon256 { get; }
}
