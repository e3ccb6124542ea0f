/*
 * Declares a variable control with a read-only float minimum and maximum.
 */
using Zaldaren.Design.Shapes.Controls;

namespace Zaldaren.Design.Shapes;

public interface ISlider: IVariableControl
{
    float Minimum { get; }
    float Maximum { get; }

}
