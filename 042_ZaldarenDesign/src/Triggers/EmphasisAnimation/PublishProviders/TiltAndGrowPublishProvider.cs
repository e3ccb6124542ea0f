/*
 * Emphasis provider that tilts and enlarges the shape in one step. It declares tiltAmount and
 * growAmount and emits a single object that holds both a rotate and a scale.
 */
using System;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class TiltAndGrowPublishProvider : EmphasisPublishProvider
{
    public TiltAndGrowPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        // GetTiltAmount throws for Restore, so Restore is caught here and mapped to 0, the same as
        // reverse.
        var tiltAmount = reverse || this.animation.EmphasisAmount == EmphasisAmount.Restore
            ? 0f
            : TiltPublishProvider.GetTiltAmount(this.animation.EmphasisAmount);
        var growAmount = GetGrowAmount(this.animation.EmphasisAmount, reverse);

        // These literal names must match the names passed to TiltAndGrow in GetBodyOperations,
        // because the emitted template literals refer to them.
        yield return new JavascriptConstAssignment("tiltAmount", tiltAmount);
        yield return new JavascriptConstAssignment("growAmount", growAmount);
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        // A tilt provider over the same animation is built only to reuse its rule for turning
        // direction into a sign.
        var tiltProvider = new TiltPublishProvider(this.animation, this.shape);
        var positive = tiltProvider.GetSign();

        yield return JavascriptAnimationOperation.TiltAndGrow(positive, "tiltAmount", "growAmount");
    }

    private static float GetGrowAmount(EmphasisAmount amount, bool reverse)
    {
        if (reverse)
        {
            return 0f;
        }

        return amount switch
        {
            EmphasisAmount.Low => 0.05f,
            EmphasisAmount.Medium => 0.2f,
            EmphasisAmount.High => 0.4f,
            EmphasisAmount.Restore => 0f,
            _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null),
        };
    }
}
