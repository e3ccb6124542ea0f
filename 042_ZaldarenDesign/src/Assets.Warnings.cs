using System.IO;
using Zaldaren.Windows.Forms;
using StockResources = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Design;

/// <summary>
/// The warnings shown when a chosen image or captions file can't be inserted, naming the file
/// (the audio and video ones stand beside the collection).
/// </summary>
internal sealed partial class Assets
{
    public static void WarnUnsupportedImage(string fileName) => Warn(StockResources.UnsupportedImageX, fileName);

    public static void WarnUnsupportedCaptionsFile(string fileName) => Warn(StockResources.UnsupportedCaptionsX, fileName);

    private static void Warn(string format, string fileName) =>
        MessageBoxEx.ShowWarning(string.Format(format, Path.GetFileName(fileName ?? string.Empty)));
}
