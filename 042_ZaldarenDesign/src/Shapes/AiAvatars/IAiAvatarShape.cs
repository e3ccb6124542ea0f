/*
 * A shape carrying optional AI avatar media, which can be null, plus a read-only video-asset flag.
 */
using Zaldaren.Design.Ai.Avatars;

namespace Zaldaren.Design.Shapes.AiAvatars;

public interface IAiAvatarShape : IShape
{
    IAiAvatarMedia? AvatarMedia { get; set; }
    bool HasVideoAsset { get; }
}
