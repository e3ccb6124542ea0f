/*
 * Lists output formats, each tagged with its lowercase StringValue, such as ogg_vorbis.
 */
using Zaldaren.Globalization;

namespace Zaldaren.Design.TextToSpeech;

public enum OutputFormat
{
    [StringValue("json")]
    Json,

    [StringValue("mp3")]
    Mp3,

    [StringValue("ogg_vorbis")]
    OggVorbis,

    [StringValue("pcm")]
    Pcm,
}
