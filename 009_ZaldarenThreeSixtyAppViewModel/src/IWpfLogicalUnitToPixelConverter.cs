/*
 * Converts a vector from WPF logical units into pixels.
 */
using System.Windows;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IWpfLogicalUnitToPixelConverter
{
    Vector Convert(Vector toConvert);
}
