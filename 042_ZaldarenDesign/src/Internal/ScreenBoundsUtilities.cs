/*
 * Checks whether a rectangle overlaps the working area of any connected screen.
 */
using System.Linq;
using Zaldaren.Design.UI;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Zaldaren.Design.Internal;

internal sealed class ScreenBoundsUtilities : IScreenBoundsUtilities
{
	private static IEnumerable<Rectangle> AllScreens => Screen.AllScreens.Select(screen => screen.WorkingArea).ToList();

	/// <summary>
	/// Partial overlap counts, and screens are re-read on each call, so monitor changes are seen.
	/// </summary>
	public bool IsVisible(Rectangle rectangle) => AllScreens.Any(screenBounds => screenBounds.IntersectsWith(rectangle));
}
