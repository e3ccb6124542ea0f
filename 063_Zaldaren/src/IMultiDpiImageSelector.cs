using System.Diagnostics.CodeAnalysis;
using System.Windows.Media.Imaging;

/// <summary>
/// Global namespace by intent; the analyzer warning is suppressed.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public interface IMultiDpiImageSelector
{
    BitmapSource CurrentImage { get; }

    void SelectImage(ISystemDpiCalculator systemDpiCalculator);
}
