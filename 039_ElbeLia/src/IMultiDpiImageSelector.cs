/*
 * Holds the bitmap currently chosen and picks a new one from a DPI calculator.
 */
using System.Windows.Media.Imaging;

public interface IMultiDpiImageSelector
{
    BitmapSource CurrentImage { get; }

    void SelectImage(ISystemDpiCalculator systemDpiCalculator);
}
