/*
 * Whether a dial's rotation indicator is painted only when selected or always; WhenSelected is the
 * default.
 */
namespace Zaldaren.DataModel.Enums
{
    public enum DialRotationIndicatorPaintMode
    {
        WhenSelected = 0,
        Always = 1
    }
}
