/*
 * Bundles an avatar shape, a thumbs-up or thumbs-down flag and a screen point into one value; the
 * get-only properties are set only in the constructor, which stores null unchecked.
 */
namespace Zaldaren.Design.Shapes.AiAvatars;

public sealed class AiAvatarFeedbackPayload
{
    public AiAvatarFeedbackPayload(IAiAvatarShape avatarShape, bool isThumbsUp, System.Drawing.Point anchorScreenPoint)
    {
        AvatarShape = avatarShape;
        IsThumbsUp = isThumbsUp;
        AnchorScreenPoint = anchorScreenPoint;
    }

    public IAiAvatarShape AvatarShape { get; }

    public bool IsThumbsUp { get; }

    public System.Drawing.Point AnchorScreenPoint { get; }
}
