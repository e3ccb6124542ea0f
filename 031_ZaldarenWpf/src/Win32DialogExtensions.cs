/*
 * Shows a file dialog in up to three attempts, each made only after the previous one threw: first
 * as configured, then with a cleared file name and an existing start folder, then with both
 * cleared; null means all three threw.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Zaldaren.Wpf;

public static class Win32DialogExtensions
{
    public static bool? SafeShowDialog(this FileDialog dialog, string? fallbackDirectory = null)
    {
        try
        {
            return dialog.ShowDialog();
        }
        catch (Exception)
        {
            // Recover with safer input and try once more.
        }

        try
        {
            // A blank or nonexistent fallback folder is replaced by the user's Personal folder.
            if (string.IsNullOrWhiteSpace(fallbackDirectory) || !Directory.Exists(fallbackDirectory))
            {
                fallbackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            dialog.InitialDirectory = fallbackDirectory;
            dialog.FileName = string.Empty;
            return dialog.ShowDialog();
        }
        catch (Exception)
        {
        }

        try
        {
            dialog.InitialDirectory = string.Empty;
            dialog.FileName = string.Empty;
            return dialog.ShowDialog();
        }
        catch
        {
            return null;
        }
    }
}
