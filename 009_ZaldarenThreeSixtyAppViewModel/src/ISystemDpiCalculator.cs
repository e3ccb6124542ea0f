/// <summary>
/// Returns the current system DPI as a double; it is declared outside any namespace.
/// </summary>
public interface ISystemDpiCalculator
{
    double CalculateCurrentDpi();
}
