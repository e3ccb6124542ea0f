/*
 * Declares four integer insets plus an IsEmpty flag, and can be serialized through
 * IXElementCreator.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

public interface IShapePadding : IXElementCreator
{
	int Left { get; set; }

	int Top { get; set; }

	int Right { get; set; }

	int Bottom { get; set; }

	bool IsEmpty { get; }
}
