/*
 * What an AI audio result attaches to: sound, slide, marker, or 360-degree media marker.
 */
namespace Zaldaren.Design.Ai.Audio;

public enum AiAudioResultTargetType
{
    Sound,
    Slide,
    Marker,
    ThreeSixtyDegreeMediaMarker
}
