using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Windows.Forms;
using StockResources = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design;

/// <summary>
/// The warnings shown when a chosen file can't be inserted, naming the file.
/// </summary>
internal sealed partial class Assets
{
    public static void WarnUnsupportedAudio(string fileName) => Warn(StockResources.UnsupportedAudioX, fileName);

    /// <summary>
    /// One warning for several audio files, their names one a line.
    /// </summary>
    public static void WarnUnsupportedAudio(IEnumerable<string> fileNames) =>
        MessageBoxEx.ShowWarning(string.Format(StockResources.UnsupportedAudioFilesX,
            string.Join(System.Environment.NewLine, fileNames.Select(Path.GetFileName))));

    public static void WarnUnsupportedMovie(string fileName) => Warn(StockResources.UnsupportedMovieX, fileName);

    public static void WarnUnsupportedImage(string fileName) => Warn(StockResources.UnsupportedImageX, fileName);

    public static void WarnUnsupportedCaptionsFile(string fileName) => Warn(StockResources.UnsupportedCaptionsX, fileName);

    private static void Warn(string format, string fileName) =>
        MessageBoxEx.ShowWarning(string.Format(format, Path.GetFileName(fileName ?? string.Empty)));
}
