using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// A rich edit character range; cpMax -1 runs to the end of the text.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CHARRANGE
	{
		public int cpMin;
		public int cpMax;
	}
}
