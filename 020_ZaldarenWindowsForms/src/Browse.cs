/*
 * Static helpers for picking a folder. Each overload fills in defaults and calls the four-argument
 * ForFolder. The path is updated and true returned only when the dialog ends with OK, and the
 * dialog is disposed in every case.
 */
using System;
using System.Windows.Forms;

using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Helper for showing the folder browser dialog.
	/// </summary>
	public sealed class Browse 
	{
		private Browse()
		{
		}

		public static bool ForFolder(
			string description,
			Environment.SpecialFolder rootFolder,
			bool showNewFolderButton,
			ref string path)
		{
			FolderBrowserDialog f = new FolderBrowserDialog();
			try
			{
				// An empty description keeps the dialog's default text.
				if(description.Length > 0)
					f.Description = description;
				f.SelectedPath = path;
				f.RootFolder = rootFolder;
				f.ShowNewFolderButton = showNewFolderButton;
				if(Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(f) == DialogResult.OK)
				{
					path = f.SelectedPath;
					return true;
				}
				return false;
			}
			finally
			{
				f.Dispose();
				f = null;
			}
		}

		public static bool ForFolder(
			string description,
			Environment.SpecialFolder rootFolder,
			ref string path)
		{
			return ForFolder(description, rootFolder, true, ref path);
		}
		
		public static bool ForFolder(
			string description,
			ref string path)
		{
			return ForFolder(description, Environment.SpecialFolder.Desktop, ref path);
		}
		/// <summary>
		/// Uses an empty description, the Desktop root and a visible new-folder button.
		/// </summary>
		public static bool ForFolder(ref string path)
		{
			return ForFolder("", ref path);
		}
	}
}
