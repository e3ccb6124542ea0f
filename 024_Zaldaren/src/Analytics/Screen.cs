/*
 * Immutable record of one display's pixel size and whether it is the primary display. ToString
 * gives width "x" height with invariant digits, for example "1920x1080", whatever the user's
 * locale.
 */
using System.Globalization;

namespace Zaldaren.Analytics;

internal sealed class Screen : IScreen
{
	private readonly int widthPixels;
	private readonly int heightPixels;
	private readonly bool primary;

	public int WidthPixels => widthPixels;
	public int HeightPixels => heightPixels;
	public bool Primary => primary;

	public Screen(int widthPixels, int heightPixels, bool primary)
	{
		this.widthPixels = widthPixels;
		this.heightPixels = heightPixels;
		this.primary = primary;
	}

	public override string ToString() =>
		$"{this.WidthPixels.ToString(CultureInfo.InvariantCulture)}x{this.HeightPixels.ToString(CultureInfo.InvariantCulture)}";
}
