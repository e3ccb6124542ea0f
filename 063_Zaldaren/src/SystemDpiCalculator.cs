using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;

/// <summary>
/// Calculates the current system dpi settings.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces")]
public sealed class SystemDpiCalculator : ISystemDpiCalculator
{
    private readonly Visual visual;

    /// <summary>
    /// Constructs an instance of system dpi calculator.
    /// </summary>
    /// <param name="visual">The visual used to determin the windows dpi.</param>
    public SystemDpiCalculator(Visual visual)
    {
        this.visual = visual;
    }

    /// <summary>
    /// Calculates the current dpi of the system. This is a simple wrapper around the WPF transform to device dpi property.
    /// </summary>
    /// <returns>The current dpi setting of the host window.</returns>
    public double CalculateCurrentDpi()
    {
        // M11 is the horizontal device scale, e.g. 1.25 gives 120 dpi. FromVisual returns null
        // when the visual is not connected to a window, and this line then throws.
        return 96.0 * PresentationSource.FromVisual(visual)
            .CompositionTarget
            .TransformToDevice
            .M11;
    }
}
