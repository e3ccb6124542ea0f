/*
 * Loads a cursor file through user32's LoadCursorFromFileW and wraps the handle in a Windows Forms
 * Cursor.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
	internal class CursorFactory
	{
		[DllImport("user32.dll", EntryPoint = "LoadCursorFromFileW", CharSet = CharSet.Unicode)]
		static extern IntPtr LoadCursorFromFile(string str);

		/// <summary>
		/// Returns null when the handle is zero or the call throws, so callers must check.
		/// </summary>
		public static Cursor Create(string filename)
		{
			IntPtr hCursor;
			Cursor cursor = null;
			try
			{
				hCursor = LoadCursorFromFile(filename);
				if (!IntPtr.Zero.Equals(hCursor))
					cursor = new System.Windows.Forms.Cursor(hCursor);
			}
			catch
			{
			}
			return cursor;
		}
	}
}
