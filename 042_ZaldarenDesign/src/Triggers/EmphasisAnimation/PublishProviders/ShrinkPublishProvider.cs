/*
 * Emphasis provider that shrinks the shape. It declares shrinkAmount, and its single body step
 * scales the shape to 1 minus that amount.
 */
using System;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class ShrinkPublishProvider : EmphasisPublishProvider
{
    public const string ShrinkAmount = "shrinkAmount";

    public ShrinkPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        yield return new JavascriptConstAssignment(ShrinkAmount, GetShrinkAmount(this.animation.EmphasisAmount, reverse));
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        // Renders {scale: `${1 - shrinkAmount}` }, so a shrinkAmount of 0.3 gives scale 0.7.
        yield return JavascriptAnimationOperation.ScaleDown(ShrinkAmount);
    }

    /// <summary>
    /// Reverse returns 0, so the scale goes back to 1. Otherwise Low, Medium and High give 0.1, 0.2
    /// and 0.3 and Restore gives 0; other values throw.
    /// </summary>
    private static float GetShrinkAmount(EmphasisAmount amount, bool reverse)
    {
        if (reverse)
        {
            return 0f;
        }

        return amount switch
        {
            EmphasisAmount.Low => 0.1f,
            EmphasisAmount.Medium => 0.2f,
            EmphasisAmount.High => 0.3f,
            EmphasisAmount.Restore => 0f,
            _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null),
        };
    }
}
