/*
 * Gives the two gradient kinds explicit codes, 0x10 and 0x12.
 */
namespace Zaldaren.AxInterop.ShockwaveFlashObjects.SwfSource.Tags.Shapes
{
	public enum GradientType
	{
		Linear = 0x10,
		Radial = 0x12,
	}
}
