/*
 * Builds a QualityManifest from the four given values and serializes it to outputFile through
 * ManifestSerializer.
 */
using System.IO;

namespace Zaldaren.Player;

public static class QualityManifestWriter
{
    public static void WriteQualityManifest(FileInfo outputFile, int videoQuality, int audioBitrate, int jpegQuality,
        bool normalizeAudio)
    {
        ManifestSerializer<QualityManifest>.Serialize(outputFile, new QualityManifest(videoQuality, audioBitrate,
            jpegQuality, normalizeAudio));
    }
}
