using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// Plays and stops wave files through the multimedia API.
	/// </summary>
	public static class winmm
	{
		private const uint SND_ASYNC = 0x0001;
		private const uint SND_NODEFAULT = 0x0002;
		private const uint SND_PURGE = 0x0040;
		private const uint SND_FILENAME = 0x00020000;

		[DllImport("winmm.dll", EntryPoint = "PlaySoundW", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool PlaySound(string pszSound, IntPtr hmod, uint fdwSound);

		/// <summary>Starts the file playing and returns at once; false when it cannot be played.</summary>
		public static bool PlaySound(string fileName) => PlaySound(fileName, IntPtr.Zero, SND_FILENAME | SND_ASYNC | SND_NODEFAULT);

		public static bool StopSound(string fileName) => PlaySound(fileName, IntPtr.Zero, SND_FILENAME | SND_PURGE);
	}
}
