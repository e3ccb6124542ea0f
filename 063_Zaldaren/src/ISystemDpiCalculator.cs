using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Kept in the global namespace to match IMultiDpiImageSelector.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public interface ISystemDpiCalculator
{
    double CalculateCurrentDpi();
}
