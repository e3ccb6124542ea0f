namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// Reads fixed-size character buffers that Win32 fills.
	/// </summary>
	public static class LptStrExtensions
	{
		/// <summary>The characters before the first NUL, as a string.</summary>
		public static string ToLptStr(this char[] chars)
		{
			int length = System.Array.IndexOf(chars, '\0');
			return new string(chars, 0, length < 0 ? chars.Length : length);
		}
	}
}
