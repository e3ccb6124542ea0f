/*
 * Enum of three color formats, RGB, Hex and HSL, valued 0 through 2.
 */
namespace Zaldaren.Drawing
{
    public enum ColorFormat
    {
        RGB,
        Hex,
        HSL
    };
}
