using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	internal static class uxtheme
	{
		/// <summary>Empty strings for both names turn visual styles off for the window.</summary>
		[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
		public static extern int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);
	}
}
