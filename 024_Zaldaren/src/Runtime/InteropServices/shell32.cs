using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
	/// <summary>
	/// Shell calls: show files in Explorer, a file type's name and icon, shell items.
	/// </summary>
	internal static class shell32
	{
		private const uint SHGFI_ICON = 0x000000100;
		private const uint SHGFI_TYPENAME = 0x000000400;
		private const uint SHGFI_LARGEICON = 0x000000000;
		private const uint SHGFI_SMALLICON = 0x000000001;
		private const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;
		private const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		private static extern int SHParseDisplayName(string pszName, IntPtr pbc, out IntPtr ppidl, uint sfgaoIn, out uint psfgaoOut);

		[DllImport("shell32.dll")]
		private static extern int SHOpenFolderAndSelectItems(IntPtr pidlFolder, uint cidl, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, uint dwFlags);

		[DllImport("shell32.dll", EntryPoint = "SHCreateItemFromParsingName", CharSet = CharSet.Unicode)]
		private static extern int SHCreateItemFromParsingNameNative(string pszPath, IntPtr pbc, [MarshalAs(UnmanagedType.LPStruct)] Guid riid, [MarshalAs(UnmanagedType.Interface)] out IShellItem ppv);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool DestroyIcon(IntPtr hIcon);

		[DllImport("ole32.dll")]
		private static extern void CoTaskMemFree(IntPtr pv);

		/// <summary>
		/// Opens the folder in Explorer with the given files selected (names may be full paths or
		/// relative to the folder).
		/// </summary>
		public static void OpenFolderAndSelectFiles(string folderPath, params string[] fileNames)
		{
			if (SHParseDisplayName(folderPath, IntPtr.Zero, out var folder, 0, out _) != 0)
			{
				return;
			}

			var files = fileNames
				.Select(fileName => SHParseDisplayName(Path.Combine(folderPath, fileName), IntPtr.Zero, out var item, 0, out _) == 0 ? item : IntPtr.Zero)
				.Where(item => item != IntPtr.Zero)
				.ToArray();
			try
			{
				SHOpenFolderAndSelectItems(folder, (uint)files.Length, files, 0);
			}
			finally
			{
				foreach (var file in files)
				{
					CoTaskMemFree(file);
				}

				CoTaskMemFree(folder);
			}
		}

		/// <summary>The shell's name for the file's type, e.g. "PNG File"; null when it has none.</summary>
		public static string GetFileTypeDescription(string fileName)
		{
			var info = new SHFILEINFO();
			var result = SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES);
			return result == IntPtr.Zero ? null : info.szTypeName;
		}

		/// <summary>The shell's icon for the file's type; null when it has none.</summary>
		public static Icon GetFileIcon(string fileName, IconSize size)
		{
			var info = new SHFILEINFO();
			var flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (size == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON);
			if (SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), flags) == IntPtr.Zero || info.hIcon == IntPtr.Zero)
			{
				return null;
			}

			// The copy owns its handle, so the shell's handle can be destroyed.
			var icon = (Icon)Icon.FromHandle(info.hIcon).Clone();
			DestroyIcon(info.hIcon);
			return icon;
		}

		/// <summary>The shell item for a path; a failed result when the shell cannot parse it.</summary>
		public static HResult SHCreateItemFromParsingName(string path, out IShellItem shellItem)
		{
			return (HResult)SHCreateItemFromParsingNameNative(path, IntPtr.Zero, typeof(IShellItem).GUID, out shellItem);
		}
	}
}
