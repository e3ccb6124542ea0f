/*
 * Lists audio codecs, including MP3 with variable bitrate; None is zero.
 */
namespace Zaldaren.Video.Encoding
{
    public enum AudioEncodingType
    {
        None,
        Mp3,
        Mp3WithVbr,
        Adpcm
    }
}
