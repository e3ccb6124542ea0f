/*
 * Builds an appearance from a shape state and an adornment.
 */
using Zaldaren.Design;

namespace ElbeLia.Shapes.Controls;

internal interface IStateAppearanceBuilder
{
    IAppearance BuildAppearance(IShapeStateInfo shapeState, ShapeStateAdornment adornment);
}
