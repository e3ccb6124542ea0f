/*
 * Lists the two vertical placements a menu can take: below or above.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal
{
	internal enum MenuPosition
	{
		Below,
		Above
	}
}
