/*
 * Three drop-down kinds for a tool button, with None as the zero default.
 */
namespace Zaldaren.Drawing
{
    public enum ToolButtonDropDownType
    {
        None,
        Integral,
        Separate
    };
}
