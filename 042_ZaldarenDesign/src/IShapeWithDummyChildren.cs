using Zaldaren.Drawing;
using System.Collections.Generic;

namespace Zaldaren.Design;

/// <summary>
/// For shapes whose children are not real shapes in the collection; selection and tab order ask
/// here instead.
/// </summary>
public interface IShapeWithDummyChildren
{
	IEnumerable<IShape> GetSelectedChildren();

	IEnumerable<IShape> GetChildrenForTabOrder();
}
