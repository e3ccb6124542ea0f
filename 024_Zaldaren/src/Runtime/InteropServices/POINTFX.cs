using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// A point of a glyph outline in FIXED coordinates.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINTFX
	{
		[MarshalAs(UnmanagedType.Struct)] public FIXED x;
		[MarshalAs(UnmanagedType.Struct)] public FIXED y;
	}
}
