/*
 * Lists subtitle formats for transcripts, each mapped to its API string.
 */
using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model
{
    public enum AiConnectTranscriptionSubtitleFormat
    {
        [ApiString("vtt")]
        Vtt,

        [ApiString("srt")]
        Srt
    }
}
