/*
 * Position of a tool button within a group, with None as the zero default.
 */
namespace Zaldaren.Drawing
{
    public enum ToolButtonGroup
    {
        None,
        Start,
        Middle,
        End
    };
}
