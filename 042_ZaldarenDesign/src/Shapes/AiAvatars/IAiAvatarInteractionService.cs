/*
 * Actions an avatar shape hands off: retrying generation, and submitting thumbs feedback anchored
 * at a screen point.
 */
using System.Drawing;

namespace Zaldaren.Design.Shapes.AiAvatars;

public interface IAiAvatarInteractionService
{
    void RetryGeneration();
    void SubmitFeedback(IAiAvatarShape avatarShape, bool isThumbsUp, Point anchorScreenPoint);
}
