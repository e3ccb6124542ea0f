/*
 * Where audio lives; with System.Text.Json, ThreeSixtyMarker is written and read as "360Marker".
 */
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

internal enum AudioContainer
{
    AudioShape,
    
    AudioMarker,
    
    [JsonStringEnumMemberName("360Marker")]
    ThreeSixtyMarker
}
