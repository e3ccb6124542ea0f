/*
 * Exposes a current bitmap and a SelectImage call that takes a DPI calculator; it is declared
 * outside any namespace.
 */
using System.Windows.Media.Imaging;

public interface IMultiDpiImageSelector
{
    BitmapSource CurrentImage { get; }

    void SelectImage(ISystemDpiCalculator systemDpiCalculator);
}
