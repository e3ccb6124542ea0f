/*
 * Root data contract wrapping one PublishQualitySettings. The parameterless constructor starts it
 * with default settings, and the other sets video, audio bitrate, JPEG and normalization, leaving
 * CompressionValue null.
 */
using System.Runtime.Serialization;

namespace Zaldaren.Player;


[DataContract(Namespace = "")]
public sealed class QualityManifest
{
    public QualityManifest() => PublishQualitySettings = new PublishQualitySettings();

    public QualityManifest(int videoQuality, int audioBitrate, int jpegQuality, bool normalizeAudio) =>
        PublishQualitySettings = new PublishQualitySettings
        {
            VideoQuality = videoQuality,
            AudioBitrate = audioBitrate,
            JpegQuality = jpegQuality,
            NormalizeAudio = normalizeAudio,
        };

    [DataMember]
    public PublishQualitySettings PublishQualitySettings { get; set; }
}
