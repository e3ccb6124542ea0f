/*
 * Kinds of video event that MapVideoEventName maps player event names onto.
 */
namespace Zaldaren.PublishToMp4;

internal enum VideoEvents
{
    Play,
    Pause,
    Complete,
    Seeked
}
