/*
 * Decides whether a quality manifest file on disk records exactly the given video quality, audio
 * bitrate, JPEG quality and normalization flag. It deserializes the file, builds a manifest from
 * the arguments and compares the two field by field.
 */
using System.IO;

namespace Zaldaren.Player;

public static class QualitySettingsValidator
{
    public static bool ManifestMatches(FileInfo qualitySettingsFile, int videoQuality, int audioBitrate,
        int jpegQuality, bool normalizeAudio)
    {
        if (qualitySettingsFile.Exists)
        {
            QualityManifest qualitySettingsFromFileContent =
                ManifestSerializer<QualityManifest>.Deserialize(qualitySettingsFile);

            QualityManifest qualityManifest =
                new QualityManifest(videoQuality, audioBitrate, jpegQuality, normalizeAudio);

            // CompressionValue is not compared, so files that differ only in it still match.
            return qualitySettingsFromFileContent.PublishQualitySettings.AudioBitrate ==
                   qualityManifest.PublishQualitySettings.AudioBitrate &&
                   qualitySettingsFromFileContent.PublishQualitySettings.JpegQuality ==
                   qualityManifest.PublishQualitySettings.JpegQuality &&
                   qualitySettingsFromFileContent.PublishQualitySettings.VideoQuality ==
                   qualityManifest.PublishQualitySettings.VideoQuality &&
                   qualitySettingsFromFileContent.PublishQualitySettings.NormalizeAudio ==
                   qualityManifest.PublishQualitySettings.NormalizeAudio;
        }

        // A missing file counts as a mismatch.
        return false;
    }
}
