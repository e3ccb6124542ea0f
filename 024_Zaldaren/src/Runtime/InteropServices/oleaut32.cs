using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	internal static class oleaut32
	{
		/// <summary>The running instance registered for the ProgID, or null when none runs.</summary>
		public static object GetActiveObject(string progId)
		{
			try
			{
				return Marshal.GetActiveObject(progId);
			}
			catch (COMException)
			{
				return null;
			}
		}
	}
}
