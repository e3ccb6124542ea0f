/*
 * Emphasis provider that shakes the shape sideways. It declares shakeAmount in pixels, and its
 * body moves back, left, back, right, back, left, back: seven entries that start and end at rest.
 */
using System;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class ShakePublishProvider : EmphasisPublishProvider
{
    public const string ShakeAmount = "shakeAmount";

    public ShakePublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    /// <summary>
    /// The reverse flag is not used, so the amount depends only on EmphasisAmount.
    /// </summary>
    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        var shakeAmount = GetShakeAmount(this.animation.EmphasisAmount);

        yield return new JavascriptConstAssignment(ShakeAmount, shakeAmount);
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        // These instances hold only strings, so yielding the same one more than once renders
        // identical text each time.
        var translateBack = JavascriptAnimationOperation.TranslateBack();
        var translateLeft = JavascriptAnimationOperation.TranslateLeft(ShakeAmount);
        var translateRight = JavascriptAnimationOperation.TranslateRight(ShakeAmount);

        yield return translateBack;
        yield return translateLeft;
        yield return translateBack;
        yield return translateRight;
        yield return translateBack;
        yield return translateLeft;
        yield return translateBack;
    }

    /// <summary>
    /// Low, Medium and High map to 1, 2 and 5 pixels. Restore and any other value throw.
    /// </summary>
    private static float GetShakeAmount(EmphasisAmount amount)
    {
        return amount switch
        {
            EmphasisAmount.Low => 1f,
            EmphasisAmount.Medium => 2f,
            EmphasisAmount.High => 5f,
            _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null),
        };
    }
}
