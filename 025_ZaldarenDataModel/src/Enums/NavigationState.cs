/*
 * Bit flags: Button 1 and Gesture 2 combine to 3; None is 0.
 */
namespace Zaldaren.DataModel.Enums
{
    [System.Flags]
    public enum NavigationState
    {
        None = 0,
        Button = 1,
        Gesture = 2
    }
}
