using System.Drawing;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// The Win32 POINT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int X;
		public int Y;

		public POINT(int x, int y)
		{
			X = x;
			Y = y;
		}

		public POINT(Point point)
			: this(point.X, point.Y)
		{
		}

		public static implicit operator Point(POINT point) => new Point(point.X, point.Y);
	}
}
