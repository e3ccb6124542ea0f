/*
 * Turns an emphasis-animation trigger into a JavaScript snippet and registers it with the player
 * service. PublishEmphasizeAction calls GetJavaScript. GetJavaScript resolves the shape and
 * animation from the trigger's EmphasisAnimationData, asks the animation type's info for a publish
 * provider, and writes the provider's constants and, for some events, a delay constant. It then
 * wraps the provider's body in either a timeline wrapper or a trigger wrapper. The script is
 * stored under a fresh key, and an execute-JavaScript action naming that key is published with the
 * trigger's conditions. When no animation resolves, nothing is published.
 */
using System;
using System.Linq;
using System.Text;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Animations.Emphasis;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;
using Zaldaren.Player;

namespace Zaldaren.Design.Triggers.EmphasisAnimation;

/// <summary>
/// Publishes emphasis-animation trigger actions to the runtime player service.
/// </summary>
public static class EmphasisAnimationPublisher
{
    /// <summary>
    /// Publishes the JavaScript action associated with an emphasis-animation trigger.
    /// </summary>
    public static void PublishEmphasizeAction(
        IPlayerService service,
        IActionList bwEvent,
        bwObject bwObject,
        ITriggerBase trigger,
        object context,
        bool reverse)
    {
        var javascript = GetJavaScript(trigger, reverse);

        if (string.IsNullOrEmpty(javascript))
        {
            // GetJavaScript returns an empty string only when the animation could not be found, so
            // a dangling trigger registers neither a script nor an action.
            return;
        }

        // A new GUID on every call gives each publish its own key, so publishing the same trigger
        // twice registers two separate scripts.
        var key = CommonUtils.GetUniqueKey(Guid.NewGuid());

        service.AddJavaScript(key, javascript, JavaScriptType.Triggers);

        // The action refers to the script only through the key registered just above.
        TriggerPublish.PublishConditions(
            new bwActExeJavaScript(key),
            service,
            bwObject,
            bwEvent,
            trigger,
            context);
    }

    /// <summary>
    /// Resolves the editor objects referenced by an emphasis-animation trigger.
    /// </summary>
    /// <param name="trigger">Trigger that stores the emphasis-animation identifiers.</param>
    /// <param name="shape">Receives the shape referenced by the trigger, or <see langword="null"/>.</param>
    /// <param name="animation">Receives the animation referenced by the trigger, or <see langword="null"/>.</param>
    /// <param name="shapeGuidOverride">
    /// Optional shape identifier used instead of the one stored on the trigger.
    /// </param>
    public static void GetEmphasisAnimationAndShapeFromTrigger(
        ITriggerBase trigger,
        out IShape shape,
        out IShapeEmphasisAnimation animation,
        Guid? shapeGuidOverride = null)

    {
        // An override takes precedence over the stored shape identifier. With no override and no
        // emphasis data, shapeGuid is null and FindShape receives Guid.Empty.
        var shapeGuid = shapeGuidOverride ?? trigger.Data.EmphasisAnimationData?.ShapeGuid;

        shape = TriggerPublish.FindShape(trigger, shapeGuid ?? Guid.Empty);

        // The animation is searched only among the found shape's emphasis animations, so a missing
        // shape also leaves the animation null.
        animation = shape?.Animations.EmphasisAnimations
            .FirstOrDefault(a => a.Guid == trigger.Data.EmphasisAnimationData.EmphasisAnimationGuid);
    }

    /// <summary>
    /// Determines whether the selected emphasis animation exposes a reverse option.
    /// </summary>
    public static bool EmphasizeSupportsReverseOption(ITriggerBase trigger)
    {
        // GetEmphasisAnimation falls back to Guid.Empty when the trigger has no emphasis data, so
        // this check returns false instead of failing.
        var animation = GetEmphasisAnimation(trigger);

        if (animation == null)
        {
            return false;
        }

        // Reversibility comes from the emphasis type's info, not from the individual animation's
        // settings.
        var info = animation.EmphasisType.GetInfo();

        return info.IsReversible;
    }

    public static string GetShapeRefName(IShape shape)
    {
        return shape.UniqueKey;
    }

    public static string GetShapeRefMorphName(IShape shape)
    {
        return shape.MorphKey;
    }

    /// <summary>
    /// Both identifiers fall back to Guid.Empty when the trigger carries no emphasis data.
    /// </summary>
    private static IShapeEmphasisAnimation GetEmphasisAnimation(ITriggerBase trigger)
    {
        var shapeGuid = trigger.Data.EmphasisAnimationData?.ShapeGuid ?? Guid.Empty;
        var animationGuid = trigger.Data.EmphasisAnimationData?.EmphasisAnimationGuid ?? Guid.Empty;

        var shape = TriggerPublish.FindShape(trigger, shapeGuid);

        return shape?.Animations.EmphasisAnimations.FirstOrDefault(
            animation1 => animation1.Guid == animationGuid);
    }

    /// <summary>
    /// Builds the JavaScript animation executed by the player for an emphasis trigger.
    /// </summary>
    private static string GetJavaScript(ITriggerBase trigger, bool reverse)
    {
        IShape triggerShape;

        IShapeEmphasisAnimation animation;

        GetEmphasisAnimationAndShapeFromTrigger(trigger, out triggerShape, out animation);

        if (animation == null)
        {
            return string.Empty;
        }

        bool triggerOnAction;

        // Timeline and start events count as action triggers: they get a delay constant and can
        // use the timeline wrapper. Every other event uses the trigger wrapper.
        switch (trigger.Data.OnStringEvent)
        {
            case "OnTimelineEvent":
            case "OnStart":

                triggerOnAction = true;
                break;
            default:
                triggerOnAction = false;
                break;
        }

        var provider = GetPublishProvider(animation, triggerShape);

        var javascriptBuilder = new StringBuilder();

        var constants = GetAnimationConstants(provider, reverse);

        javascriptBuilder.AppendLine(constants);

        if (triggerOnAction)
        {
            // For OnStart, the delay is the trigger owner's StartTime when the owner is a shape,
            // and 0 otherwise. For OnTimelineEvent, a trigger time of 1.5 s gives 1500.
            var delay = trigger.Data.OnStringEvent == "OnStart"
                ? (trigger.ITrigger as IShape)?.StartTime ?? 0
                : trigger.Data.Time.TotalMilliseconds;

            // The invariant culture keeps the decimal point as a dot, so a value of 1500.5 stays
            // valid JavaScript on any locale.
            javascriptBuilder.AppendLine($"const delay = {delay.ToString(System.Globalization.CultureInfo.InvariantCulture)};");
        }

        // triggerShape is non-null here because the animation was found through it. A null
        // ITrigger makes this comparison false.
        var triggerIsInSameSlide = trigger.ITrigger?.Shapes.Slide == triggerShape.Slide;

        // Only an action trigger on the same slide as the animated shape joins the slide timeline
        // and runs once. Every other case registers with player.addForTriggers.
        var addOnceBeforeShapeEntryAnimation = triggerOnAction && triggerIsInSameSlide;

        var animationWrapper = addOnceBeforeShapeEntryAnimation
            ? FormatStrings.AddToTimelineWrapper
            : FormatStrings.AddForTriggersWrapper;

        var providerJsString = provider.GetBodyAction().GetJavascriptString();

        // The constants are emitted before the wrapped body, so the body can reference their
        // names.
        var animationString = javascriptBuilder.Append(string.Format(animationWrapper, providerJsString))
            .ToString();

        if (addOnceBeforeShapeEntryAnimation)
        {
            // The once wrapper encloses the constants as well, so they are declared inside the
            // callback's scope.
            return string.Format(FormatStrings.PlayerOnceWrapper, animationString);
        }

        return animationString;
    }

    /// <summary>
    /// Renders the JavaScript constants expected by the selected emphasis runtime function.
    /// </summary>
    private static string GetAnimationConstants(IEmphasisAnimationPublishProvider provider, bool reverse)
    {
        var constants = provider.GetConstants(reverse)
            .Select(c => c.GetString());

        // Constants are joined with "\n" while the wrappers use "\r\n". Both are valid line breaks
        // in the generated script.
        return string.Join("\n", constants);
    }

    /// <summary>
    /// Creates the provider that maps editor settings to generated runtime JavaScript.
    /// </summary>
    private static IEmphasisAnimationPublishProvider GetPublishProvider(
        IShapeEmphasisAnimation animation,
        IShape shape)
    {
        var info = animation.EmphasisType.GetInfo();

        var provider = info.BuildProvider(animation, shape);

        return provider;
    }

    /// <summary>
    /// Literal braces are doubled for string.Format, and {0} receives the provider's body.
    /// </summary>
    private static class FormatStrings
    {
        public const string PlayerOnceWrapper = "player.once(() => {{\r\n{0}\r\n}});";

        public const string AddToTimelineWrapper =
            "addToTimeline(\r\ntarget.animate(\r\n{0}\r\n,\r\n  {{ fill: 'forwards', delay, duration, easing }}\r\n), id\r\n);";

        public const string AddForTriggersWrapper =
            "player.addForTriggers(\r\nid,\r\ntarget.animate(\r\n{0}\r\n,\r\n  {{ fill: 'forwards', duration, easing }}\r\n)\r\n);";
        public const string ConstDelay = "const delay = {0};";
    }
}
