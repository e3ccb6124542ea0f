/*
 * Emphasis provider that tilts the shape. It declares tiltAmount in degrees and rotates by it
 * once, with the sign taken from the direction. Its sign and amount helpers are public so
 * TiltAndGrowPublishProvider can reuse them.
 */
using System;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class TiltPublishProvider : EmphasisPublishProvider
{
    public const string TiltAmount = "tiltAmount";

    public TiltPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        // Reverse declares 0, so the rotation returns to 0deg. Restore without reverse reaches
        // GetTiltAmount and throws.
        var tiltAmount = reverse ? 0f : GetTiltAmount(this.animation.EmphasisAmount);

        yield return new JavascriptConstAssignment(TiltAmount, tiltAmount);
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        var positive = this.GetSign();

        yield return JavascriptAnimationOperation.Rotate(positive, TiltAmount);
    }

    public IEnumerable<JavascriptAnimationOperation> GetTiltOperations() => this.GetBodyOperations();

    /// <summary>
    /// Returns true, meaning a positive angle, unless the animation is directional and its
    /// direction is Left. Animations without a direction count as positive.
    /// </summary>
    public bool GetSign()
    {
        if (this.animation is not IDirectionalEmphasisAnimation directionalAnimation)
        {
            return true;
        }

        return directionalAnimation.Direction != EmphasisDirection.Left;
    }

    /// <summary>
    /// Low, Medium and High map to 4, 6 and 8 degrees. Restore and any other value throw.
    /// </summary>
    public static float GetTiltAmount(EmphasisAmount amount)
    {
        return amount switch
        {
            EmphasisAmount.Low => 4f,
            EmphasisAmount.Medium => 6f,
            EmphasisAmount.High => 8f,
            _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null),
        };
    }
}
