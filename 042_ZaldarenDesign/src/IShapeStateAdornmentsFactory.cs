/*
 * Returns a mutable list of state adornments for a given shape.
 */
using System.Collections.Generic;
namespace Zaldaren.Design;

public interface IShapeStateAdornmentsFactory
{
	List<ShapeStateAdornment> GetShapeStateAdornments(IShape shape);
}
