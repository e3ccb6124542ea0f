using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// The Win32 16.16 fixed-point number: fract holds the fraction, value the integer part.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct FIXED
	{
		public short fract;
		public short value;
	}
}
