using System;
using System.Diagnostics;
using System.IO;

namespace Zaldaren.IO;

public static partial class FileHelper
{
    /// <summary>
    /// Opens the folder in a file manager window. False when the folder does not exist or no
    /// window could be started.
    /// </summary>
    public static bool TryOpenFolderInExplorerWindow(string folder)
    {
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
        {
            return false;
        }

        try
        {
            using (Process.Start(new ProcessStartInfo("explorer.exe", "\"" + folder + "\"") { UseShellExecute = true }))
            {
            }

            return true;
        }
        catch (Exception exception) when (exception is System.ComponentModel.Win32Exception or InvalidOperationException or FileNotFoundException)
        {
            return false;
        }
    }
}
