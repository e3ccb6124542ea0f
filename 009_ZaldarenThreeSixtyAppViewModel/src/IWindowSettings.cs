/*
 * Describes window placement: settable Top and Left, read-only Width and Height, and an Initialize
 * step that takes a unit converter.
 */
using System.Windows;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IWindowSettings
{
    double Top { get; set; }

    double Left { get; set; }

    double Width { get; }

    double Height { get; }

    void Initialize(IWpfLogicalUnitToPixelConverter wpfLogicalUnitsToPixelsConverter);
}
