using System;
using System.IO;

namespace Zaldaren.Design;

/// <summary>
/// Where the program's embedded-browser pages (the 360° editor, the 3D object viewer, the media
/// host ...) are installed: the "Chromium" folder beside the program's own files.
/// </summary>
public static class ChromiumHelper
{
    public static string ChromiumFolderPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Chromium");

    /// <summary>
    /// The full path of the page or file <paramref name="fileName"/> in the Chromium folder.
    /// </summary>
    public static string GetFilePath(string fileName) => Path.Combine(ChromiumFolderPath, fileName);
}
