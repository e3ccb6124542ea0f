/*
 * Sorts shapes top to bottom, and left to right when their tops are equal.
 */
using System.Collections.Generic;
using Zaldaren.Design;

namespace ElbeLia.Shapes;

public sealed class VerticalChoiceComparer : IComparer<IShape>
{
	public int Compare(IShape shape1, IShape shape2)
	{
		float top = shape1.Location.Top;
		float top2 = shape2.Location.Top;
		if (top > top2)
		{
			return 1;
		}
		if (top < top2)
		{
			return -1;
		}
		// Left is compared only for equal tops. For example, both tops at 40 with lefts 10 and 30
		// put the first shape before the second.
		float left = shape1.Location.Left;
		float left2 = shape2.Location.Left;
		if (left < left2)
		{
			return -1;
		}
		if (left > left2)
		{
			return 1;
		}
		return 0;
	}
}
