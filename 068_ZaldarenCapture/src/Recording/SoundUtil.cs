using System.IO;
using Zaldaren.Resources;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// Stock sounds as files, for the editor program that reads them by name.
/// </summary>
internal static class SoundUtil
{
    /// <summary>
    /// Writes the stock sound to a temporary file and returns its path; null where the sound is not
    /// among the resources.
    /// </summary>
    public static string GetSoundResourceAsFile(StockSounds sound)
    {
        using var stream = StockResources.GetSound(sound);
        if (stream == null)
        {
            return null;
        }
        var path = Path.Combine(Path.GetTempPath(), sound + ".mp3");
        using (var file = File.Create(path))
        {
            stream.CopyTo(file);
        }
        return path;
    }
}
