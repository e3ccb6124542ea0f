/*
 * Emphasis provider that raises the shape. It declares floatAmount in pixels, and its single body
 * step translates the shape up by that amount.
 */
using System;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class FloatPublishProvider : EmphasisPublishProvider
{
    public const string FloatAmount = "floatAmount";

    public FloatPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        yield return new JavascriptConstAssignment(FloatAmount, GetFloatAmount(this.animation.EmphasisAmount, reverse));
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        // Renders {translate: `0 -${floatAmount}px` }, which reads the const declared in
        // GetCustomConstants by name.
        yield return JavascriptAnimationOperation.TranslateUp(FloatAmount);
    }

    /// <summary>
    /// Reverse always gives 0, which moves the shape back. Otherwise Low, Medium and High map to 3,
    /// 5 and 7 pixels and Restore maps to 0, while any other value throws.
    /// </summary>
    private static int GetFloatAmount(EmphasisAmount amount, bool reverse)
    {
        if (reverse)
        {
            return 0;
        }

        return amount switch
        {
            EmphasisAmount.Low => 3,
            EmphasisAmount.Medium => 5,
            EmphasisAmount.High => 7,
            EmphasisAmount.Restore => 0,
            _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null),
        };
    }
}
