/*
 * Emphasis provider that enlarges the shape. It declares growAmount, and its single body step
 * scales the shape to 1 plus that amount.
 */
using System;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class GrowPublishProvider : EmphasisPublishProvider
{
    public const string GrowAmount = "growAmount";

    public GrowPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        yield return new JavascriptConstAssignment(GrowAmount, GetGrowAmount(this.animation.EmphasisAmount, reverse));
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        // Uses the GrowAmount name so the template literal reads the const declared in
        // GetCustomConstants.
        yield return JavascriptAnimationOperation.ScaleUp(GrowAmount);
    }

    /// <summary>
    /// Reverse returns 0, which gives scale 1. Otherwise Low, Medium and High give 0.1, 0.2 and
    /// 0.3, so High scales to 1.3, and Restore gives 0; other values throw.
    /// </summary>
    private static float GetGrowAmount(EmphasisAmount amount, bool reverse)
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
