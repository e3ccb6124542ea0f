/*
 * Records a boolean per control and property pair, and returns a millisecond figure for that pair.
 */
namespace Zaldaren.Analytics
{
    public interface IToggleTracker
    {
        void Add(string controlName, string propertyName, bool value);
        double ToggleTimeMs(string controlName, string propertyName);
    }
}
