using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// A display monitor's rectangles and device name, as GetMonitorInfo fills them.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct MONITORINFOEX
	{
		public uint cbSize;
		public RECT rcMonitor;
		public RECT rcWork;
		public uint dwFlags;

		/// <summary>The device name, NUL-terminated (CCHDEVICENAME characters).</summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		public char[] szDevice;
	}
}
