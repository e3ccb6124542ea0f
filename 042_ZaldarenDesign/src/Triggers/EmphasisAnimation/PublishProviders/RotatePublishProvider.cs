/*
 * Emphasis provider for a full turn. It adds no extra constants, and its body goes from 0deg to
 * 360deg, with the sign set by direction.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class RotatePublishProvider : EmphasisPublishProvider
{
    public RotatePublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse) =>
        [];

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        // An animation without a direction produces no steps, so the result is an empty array.
        if (this.animation is not IDirectionalEmphasisAnimation directionAnimation)
        {
            yield break;
        }

        var rotatePositive = directionAnimation.Direction != Enums.EmphasisDirection.Left;

        yield return JavascriptAnimationOperation.RotateBack();
        // A literal 360 fills the variable slot, so the text is `${360}deg`, or `-${360}deg` when
        // the direction is Left.
        yield return JavascriptAnimationOperation.Rotate(rotatePositive, "360");
    }
}
