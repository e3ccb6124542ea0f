/*
 * Exposes the static adornments factory through IShapeStateAdornmentsFactory, forwarding the shape
 * unchanged.
 */
using System.Collections.Generic;
using Zaldaren.Model;

namespace Zaldaren.Design;

public class ShapeStateAdornmentsFactoryWrapper : IShapeStateAdornmentsFactory
{
    public List<ShapeStateAdornment> GetShapeStateAdornments(IShape shape)
    {
        return ShapeStateAdornmentsFactory.GetShapeStateAdornments(shape);
    }
}
