/*
 * Names the four hotspots on an AI avatar shape, numbered zero through three.
 */
namespace Zaldaren.Design.Shapes.AiAvatars;

internal enum AiAvatarHotspot
{
    Edit = 0,
    Retry = 1,
    ThumbsUp = 2,
    ThumbsDown = 3
}
