/*
 * Emphasis provider that pulses the shape. It declares pulseAmount, and its body alternates
 * between scale 1 and scale 1 plus that amount in five entries that start and end at normal size.
 */
using System;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class PulsePublishProvider : EmphasisPublishProvider
{
    private const string PulseAmount = "pulseAmount";

    public PulsePublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        // The reverse flag is not consulted, so the same amount is declared in both directions.
        yield return new JavascriptConstAssignment(PulseAmount, GetPulseAmount(this.animation.EmphasisAmount));
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        var scaleBack = JavascriptAnimationOperation.ScaleBack();
        var scaleUp = JavascriptAnimationOperation.ScaleUp(PulseAmount);

        yield return scaleBack;
        yield return scaleUp;
        yield return scaleBack;
        yield return scaleUp;
        yield return scaleBack;
    }

    /// <summary>
    /// Low, Medium and High map to 0.03, 0.07 and 0.1. Restore has no case here and throws like any
    /// other value.
    /// </summary>
    private static float GetPulseAmount(EmphasisAmount amount)
    {
        return amount switch
        {
            EmphasisAmount.Low => 0.03f,
            EmphasisAmount.Medium => 0.07f,
            EmphasisAmount.High => 0.1f,
            _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null),
        };
    }
}
