namespace Zaldaren.SwfSource.Tags.Shapes
{
	/// <summary>
	/// The fill style type byte of a gradient fill.
	/// </summary>
	public enum GradientType
	{
		Linear = 0x10,
		Radial = 0x12,
	}
}
