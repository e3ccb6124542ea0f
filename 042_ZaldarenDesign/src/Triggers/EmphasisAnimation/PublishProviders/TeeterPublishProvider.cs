/*
 * Emphasis provider that rocks the shape. It declares teeterAmount in degrees, and its body
 * rotates from 0, through three tilts of alternating sign, and back to 0: five entries in all.
 */
using System;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class TeeterPublishProvider : EmphasisPublishProvider
{
    public const string TeeterAmount = "teeterAmount";

    /// <summary>
    /// Number of signed tilts placed between the two rotate-back entries.
    /// </summary>
    private const int TeeterIterations = 3;

    public TeeterPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        var teeterAmount = GetTeeterAmount(this.animation.EmphasisAmount);

        yield return new JavascriptConstAssignment(TeeterAmount, teeterAmount);
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        var rotateBack = JavascriptAnimationOperation.RotateBack();

        yield return rotateBack;

        foreach (var sign in GetSigns())
        {
            yield return JavascriptAnimationOperation.Rotate(sign, TeeterAmount);
        }

        yield return rotateBack;
    }

    /// <summary>
    /// Low, Medium and High map to 2, 4 and 10 degrees. Restore and any other value throw.
    /// </summary>
    private static float GetTeeterAmount(EmphasisAmount amount)
    {
        return amount switch
        {
            EmphasisAmount.Low => 2f,
            EmphasisAmount.Medium => 4f,
            EmphasisAmount.High => 10f,
            _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null),
        };
    }

    private EmphasisDirection? GetTeeterDirection()
    {
        // Null when the animation has no direction.
        return (this.animation as IDirectionalEmphasisAnimation)?.Direction;
    }

    private IEnumerable<bool> GetSigns()
    {
        // A null or non-Left direction starts positive and Left starts negative. For example,
        // Right gives true, false, true, so at Medium the body is 0deg, +4, -4, +4, 0deg.
        var firstSign = GetTeeterDirection() != Enums.EmphasisDirection.Left;
        var currSign = firstSign;

        for (var i = 0; i < TeeterIterations; i++)
        {
            yield return currSign;
            currSign = !currSign;
        }
    }
}
