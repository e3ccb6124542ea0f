using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// The rich edit FORMATRANGE (EM_FORMATRANGE): the device contexts to render to and measure
	/// for, the area and page in twips, and the characters to format.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct FORMATRANGE
	{
		public IntPtr hdc;
		public IntPtr hdcTarget;
		public RECT rc;
		public RECT rcPage;
		public CHARRANGE chrg;
	}
}
