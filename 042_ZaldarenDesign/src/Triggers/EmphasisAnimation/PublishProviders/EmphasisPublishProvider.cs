/*
 * Turns a shape's emphasis animation into JavaScript pieces: a list of const declarations and a
 * body action. GetConstants always emits target, duration, easing and id, then whatever
 * GetCustomConstants adds. Subclasses supply the animation steps through GetBodyOperations, which
 * GetBodyAction wraps in an array. The reverse flag adds a suffix to the id here, and subclasses
 * use it to choose their amounts.
 */
#nullable enable
using System;
using System.Globalization;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Enums;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class EmphasisPublishProvider : IEmphasisAnimationPublishProvider
{
    public const string Target = "target";
    public const string Duration = "duration";
    public const string Easing = "easing";
    public const string Id = "id";

    /// <summary>
    /// Protected so subclasses can read the animation's amount and direction when they build
    /// constants and steps.
    /// </summary>
    protected readonly IShapeEmphasisAnimation animation;
    protected readonly IShape shape;

    public EmphasisPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
    {
        this.animation = animation;
        this.shape = shape;
    }

    public virtual IEnumerable<JavascriptConstAssignment> GetConstants(bool reverse)
    {
        yield return new JavascriptConstAssignment(Target, this.GetTarget());
        // The duration becomes an invariant-culture string first, so the declaration reads, for
        // example, const duration = 1500; with no quotes.
        yield return new JavascriptConstAssignment(Duration, this.animation.Duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
        yield return new JavascriptConstAssignment(Easing, this.GetEasingString(this.animation.Easing));
        yield return new JavascriptConstAssignment(Id, GetAnimationId(this.animation, reverse));

        foreach (var c in this.GetCustomConstants(reverse))
        {
            yield return c;
        }
    }

    /// <summary>
    /// When GetBodyOperations is not overridden, the action renders as "[  ]".
    /// </summary>
    public virtual IJavascriptAnimationAction GetBodyAction()
    {
        return new JavascriptAnimationActionList(this.GetBodyOperations());
    }

    protected virtual IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        yield break;
    }

    protected virtual IEnumerable<JavascriptConstAssignment> GetCustomConstants(bool reverse)
    {
        yield break;
    }

    protected virtual string GetEasing(EmphasisEasing easing)
    {
        return easing switch
        {
            EmphasisEasing.Linear => "linear",
            EmphasisEasing.In => "ease-in",
            EmphasisEasing.Out => "ease-out",
            EmphasisEasing.InOut => "ease-in-out",
            _ => throw new ArgumentOutOfRangeException(nameof(easing), easing, null),
        };
    }

    private string GetTarget()
    {
        // Produces object('name') from the shape's reference name supplied by
        // EmphasisAnimationPublisher.
        var refName = AsJavascriptString(EmphasisAnimationPublisher.GetShapeRefName(this.shape));

        return $"object({refName})";
    }

    private string GetEasingString(EmphasisEasing easing)
    {
        return AsJavascriptString(GetEasing(easing));
    }

    /// <summary>
    /// Quotes the animation's unique key and appends "_reverse" when reverse is set, so forward and
    /// reverse runs get different ids.
    /// </summary>
    private static string GetAnimationId(IShapeEmphasisAnimation animation, bool reverse)
    {
        var baseKey = CommonUtils.GetUniqueKey(animation.Guid);

        return AsJavascriptString(reverse ? baseKey + "_reverse" : baseKey);
    }

    /// <summary>
    /// Puts the value between single quotes without changing it.
    /// </summary>
    protected static string AsJavascriptString(string value)
    {
        return $"'{value}'";
    }
}
