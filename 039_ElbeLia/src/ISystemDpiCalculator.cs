/// <summary>
/// Returns the current system DPI as a double.
/// </summary>
public interface ISystemDpiCalculator
{
    double CalculateCurrentDpi();
}
