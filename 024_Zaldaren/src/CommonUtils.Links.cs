using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Zaldaren;

public static partial class CommonUtils
{
    /// <summary>
    /// Opens the link (a web address, a mail link or a file) with the program the system has for
    /// it; false when the link is empty or nothing could open it.
    /// </summary>
    public static bool OpenLink(string link)
    {
        if (string.IsNullOrWhiteSpace(link))
        {
            return false;
        }

        try
        {
            using (Process.Start(new ProcessStartInfo(link) { UseShellExecute = true }))
            {
                return true;
            }
        }
        catch (Exception e) when (e is Win32Exception || e is InvalidOperationException || e is System.IO.FileNotFoundException)
        {
            return false;
        }
    }

    /// <summary>
    /// Shows the folder in the system's file browser; false when it does not exist or cannot be
    /// shown.
    /// </summary>
    public static bool OpenFolder(string folder)
    {
        if (string.IsNullOrWhiteSpace(folder) || !System.IO.Directory.Exists(folder))
        {
            return false;
        }

        return OpenLink(folder);
    }
}
