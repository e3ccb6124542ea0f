namespace Zaldaren.SwfSource.Tags.Display
{
	/// <summary>
	/// Clip event flags. The values follow the order of the bits on the wire, the first bit read
	/// being the highest, so the 32-bit mask writes back in the same order.
	/// </summary>
	[System.Flags]
	public enum ClipEvents : uint
	{
		None = 0,
		KeyUp = 1u << 31,
		KeyDown = 1u << 30,
		MouseUp = 1u << 29,
		MouseDown = 1u << 28,
		MouseMove = 1u << 27,
		Unload = 1u << 26,
		EnterFrame = 1u << 25,
		Load = 1u << 24,
		DragOver = 1u << 23,
		RollOut = 1u << 22,
		RollOver = 1u << 21,
		ReleaseOutside = 1u << 20,
		Release = 1u << 19,
		Press = 1u << 18,
		Initialize = 1u << 17,
		Data = 1u << 16,
		Construct = 1u << 10,
		KeyPress = 1u << 9,
		DragOut = 1u << 8,
	}
}
