/*
 * Resolves an object to a variable control, either directly or through a shape's dial data.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design.Shapes.Controls;

public static class VariableControlConverter
{
    public static IVariableControl? ConvertToVariableControl(object? target)
    {
        if (target is IVariableControl variableControl)
        {
            return variableControl;
        }

        if (target is IShape shape)
        {
            // only objects that are dial capable expose this through DialData
            return shape.DialData.DialType != Enums.DialType.None ? shape.DialData : null;
        }

        // Objects that are neither variable controls nor shapes yield null.
        return null;
    }
}
