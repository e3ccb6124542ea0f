/*
 * Single check reporting whether a given rectangle counts as visible.
 */
using System.Drawing;

namespace Zaldaren.Design.UI;

public interface IScreenBoundsUtilities
{
	bool IsVisible(Rectangle rectangle);
}
