/*
 * Serializable publish quality options, all in the empty XML namespace: audio normalization, video
 * and JPEG quality, audio bitrate and a compression value.
 */
using System.Runtime.Serialization;

namespace Zaldaren.Player;

[DataContract(Namespace = "")]
public class PublishQualitySettings
{
    [DataMember]
    public bool NormalizeAudio { get; set; }

    [DataMember]
    public int VideoQuality { get; set; }

    [DataMember]
    public int JpegQuality { get; set; }

    [DataMember]
    public int AudioBitrate { get; set; }

    [DataMember]
    public string CompressionValue { get; set; }
}
