/*
 * Turns an emphasis-animation trigger into JavaScript for the HTML5 player and publishes it as an
 * execute-JavaScript action. PublishEmphasizeAction asks GetJavaScript for the script.
 * GetJavaScript resolves the shape and animation through the trigger's EmphasisAnimationData and
 * declares constants for target, duration, easing, id and the type-specific amount, plus a delay
 * for timeline events. It then wraps a Web Animations keyframe list in either the timeline form or
 * the trigger form. The wrappers go through string.Format, so their literal JavaScript braces are
 * doubled, while the bodies are passed in as arguments and keep single braces.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Animations;
using Zaldaren.Player;

namespace Zaldaren.Design.Triggers
{
    public static class EmphasisAnimationPublisher
    {
        private static class FormatStrings
        {
            // Player functions
            public const string PlayerOnceWrapper = "player.once(() => {{\r\n{0}\r\n}});";
            /// <summary>
            /// Used for timeline and start events on the trigger owner's own slide: it applies
            /// delay, passes id to addToTimeline, and is then wrapped in PlayerOnceWrapper.
            /// </summary>
            public const string AddToTimelineWrapper = "addToTimeline(\r\ntarget.animate([\r\n{0}\r\n],\r\n  {{ fill: 'forwards', delay, duration, easing }}\r\n), id\r\n);";
            /// <summary>
            /// Used in every other case; it has no delay and registers the animation under id with
            /// player.addForTriggers.
            /// </summary>
            public const string AddForTriggersWrapper = "player.addForTriggers(\r\nid,\r\ntarget.animate([\r\n{0}\r\n],\r\n  {{ fill: 'forwards', duration, easing }}\r\n)\r\n);";

            // Constant templates
            public const string ConstTarget = "const target = object('{0}');";
            public const string ConstDuration = "const duration = {0};";
            public const string ConstEasing = "const easing = '{0}';";
            public const string ConstId = "const id = '{0}';";
            public const string ConstDelay = "const delay = {0};";

            // Amount constants
            public const string ConstPulseAmount = "const pulseAmount = {0};";
            public const string ConstTeeterAmount = "const teeterAmount = {0};";
            /// <summary>
            /// Filled with a JavaScript array of sign strings that TeeterBody puts in front of
            /// teeterAmount.
            /// </summary>
            public const string ConstTeeterSigns = "const signs = {0};";
            public const string ConstShakeAmount = "const shakeAmount = {0};";
            public const string ConstShrinkAmount = "const shrinkAmount = {0};";
            public const string ConstGrowAmount = "const growAmount = {0};";

            // Animation bodies
            public const string PulseBody = @"{ scale: '1' }, { scale: `${1 + pulseAmount}` },
{ scale: '1' }, { scale: `${1 + pulseAmount}` },
{ scale: '1' }";

            /// <summary>
            /// A single keyframe, so the shape animates from its current scale to the target and
            /// stays there with fill 'forwards'. Reverse publishes growAmount 0, which means scale
            /// 1.
            /// </summary>
            public const string GrowBody = @"{ scale: `${1 + growAmount}` }";

            /// <summary>
            /// The amount is subtracted here, e.g. High gives scale 0.7.
            /// </summary>
            public const string ShrinkBody = @"{ scale: `${1 - shrinkAmount}` }";

            /// <summary>
            /// Moves left, right, then left by shakeAmount pixels, returning to rest between each
            /// move; High gives 5px.
            /// </summary>
            public const string ShakeBody = @"{ translate: '0 0' },
{ translate: `-${shakeAmount}px 0` },
{ translate: '0 0' },
{ translate: `${shakeAmount}px 0` },
{ translate: '0 0' },
{ translate: `-${shakeAmount}px 0` },
{ translate: '0 0' }";

            /// <summary>
            /// signs[i] + teeterAmount is string concatenation, so ['-', '', '-'] with amount 4
            /// yields -4deg, 4deg, -4deg, with rests between them.
            /// </summary>
            public const string TeeterBody = @"{ rotate: '0deg' },
{ rotate: `${signs[0] + teeterAmount}deg` },
{ rotate: '0deg' },
{ rotate: `${signs[1] + teeterAmount}deg` },
{ rotate: '0deg' },
{ rotate: `${signs[2] + teeterAmount}deg` },
{ rotate: '0deg' }";
        }

        /// <summary>
        /// Publishes nothing when the script is empty. Otherwise it registers the script under a
        /// key made from a new Guid, so each call adds its own script entry, and then hands an
        /// action that runs that key to TriggerPublish.PublishConditions.
        /// </summary>
        public static void PublishEmphasizeAction(IPlayerService service, IActionList bwEvent, bwObject bwObject, ITriggerBase trigger, object context, bool reverse)
        {
            string javascript = GetJavaScript(trigger, reverse);
            if (string.IsNullOrEmpty(javascript))  // Our GetJavascript could have failed due to the emphasis animation being null
            {
                return;
            }

            string key = CommonUtils.GetUniqueKey(Guid.NewGuid());
            service.AddJavaScript(key, javascript, JavaScriptType.Triggers);

            bwActExeJavaScript action = new bwActExeJavaScript(key);

            TriggerPublish.PublishConditions(action, service, bwObject, bwEvent, trigger, context);
        }


        /// <summary>
        /// shapeGuidOverride replaces only the shape identifier; the animation is still matched by
        /// the trigger's EmphasisAnimationGuid among that shape's emphasis animations. animation
        /// comes back null when shape is null or has no animation with that identifier.
        /// </summary>
        public static void GetEmphasisAnimationAndShapeFromTrigger(ITriggerBase trigger, out IShape shape,
            out IShapeEmphasisAnimation animation,
            Guid? shapeGuidOverride = default)
        {
            Guid? shapeGuid = shapeGuidOverride ?? trigger.Data.EmphasisAnimationData?.ShapeGuid;
            shape = TriggerPublish.FindShape(trigger, shapeGuid ?? Guid.Empty);
            animation = shape?.Animations.EmphasisAnimations
                .FirstOrDefault(a => a.Guid == trigger.Data.EmphasisAnimationData.EmphasisAnimationGuid);
        }

        /// <summary>
        /// Only Grow and Shrink handle reverse, by setting their amount to 0 so the shape returns
        /// to its original scale. A trigger whose shape or animation can't be resolved yields null,
        /// and so false.
        /// </summary>
        public static bool EmphasizeSupportsReverseOption(ITriggerBase trigger)
        {
            ShapeEmphasisAnimation? type = GetEmphasisType(trigger);
            return type == ShapeEmphasisAnimation.Grow || type == ShapeEmphasisAnimation.Shrink;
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
        /// Missing data falls back to Guid.Empty for both identifiers. The result is null if the
        /// shape isn't found or has no matching animation.
        /// </summary>
        private static ShapeEmphasisAnimation? GetEmphasisType(ITriggerBase trigger)
        {
            Guid shapeGuid = trigger.Data.EmphasisAnimationData?.ShapeGuid ?? Guid.Empty;
            Guid animationGuid = trigger.Data.EmphasisAnimationData?.EmphasisAnimationGuid ?? Guid.Empty;

            IShape shape = TriggerPublish.FindShape(trigger, shapeGuid);
            if (shape == null) return null;

            return shape.Animations.EmphasisAnimations.FirstOrDefault(animation => animation.Guid == animationGuid)?.EmphasisType;
        }

        private static string GetJavaScript(ITriggerBase trigger, bool reverse)
        {
            GetEmphasisAnimationAndShapeFromTrigger(trigger, out IShape shape, out IShapeEmphasisAnimation animation);
            if (animation == null)
            {
                return string.Empty;
            }

            // Only these two event names get the timeline form with a delay; every other event
            // uses the trigger form.
            bool isTimelineEvent = trigger.Data.OnStringEvent is "OnTimelineEvent" or "OnStart";
            System.Text.StringBuilder func = new System.Text.StringBuilder();

            // Constant properties
            func.AppendLine(string.Format(FormatStrings.ConstTarget, GetShapeRefName(shape)));
            // The invariant culture keeps a decimal point in the script whatever the machine's
            // locale; e.g. 1.5 seconds becomes 1500.
            func.AppendLine(string.Format(FormatStrings.ConstDuration, animation.Duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture)));
            func.AppendLine(string.Format(FormatStrings.ConstEasing, GetEasingString(animation.Easing)));
            // The _reverse suffix makes the forward and reverse versions of one animation register
            // under different ids.
            func.AppendLine(string.Format(FormatStrings.ConstId, GetAnimationId(animation, reverse)));

            // Constants specific to animation type
            func.AppendLine(GetAnimationSpecificConstants(animation, reverse));

            if (isTimelineEvent)
            {
                // For OnStart the delay is the triggering shape's StartTime, or 0 when the trigger
                // owner isn't a shape. For OnTimelineEvent it is the trigger's own time in
                // milliseconds.
                double timeMS = trigger.Data.OnStringEvent == "OnStart"
                    ? ((trigger.ITrigger as IShape)?.StartTime ?? 0)
                    : trigger.Data.Time.TotalMilliseconds;

                func.AppendLine(string.Format(FormatStrings.ConstDelay, timeMS.ToString(CultureInfo.InvariantCulture)));
            }

            // Sometimes shapes actually live in other slides and we can't add them to the
            // timeline so we just run them on the fly *facepalms*
            var shapeLivesInOtherSlide = trigger.ITrigger?.Shapes.Slide != shape.Slide;

            // The timeline form is used only when this is a timeline event and the shape sits on
            // the trigger owner's slide.
            string javaScript = func.Append(
                string.Format((isTimelineEvent && !shapeLivesInOtherSlide) ?
                    FormatStrings.AddToTimelineWrapper :
                    FormatStrings.AddForTriggersWrapper, GetAnimationSpecificBody(animation))).ToString();

            // The same condition as above decides the player.once wrapper, so trigger-form scripts
            // are never wrapped in it.
            if (isTimelineEvent && !shapeLivesInOtherSlide)
            {
                javaScript = string.Format(FormatStrings.PlayerOnceWrapper, javaScript);
            }

            return javaScript;
        }

        private static string GetAnimationId(IShapeEmphasisAnimation animation, bool reverse)
        {
            var idString = CommonUtils.GetUniqueKey(animation.Guid);
            return reverse ? idString + "_reverse" : idString;
        }

        /// <summary>
        /// Maps to CSS easing keywords; an undefined enum value throws instead of emitting an
        /// easing the browser wouldn't accept.
        /// </summary>
        private static string GetEasingString(Zaldaren.Enums.EmphasisEasing easing)
        {
            return easing switch
            {
                Zaldaren.Enums.EmphasisEasing.Linear => "linear",
                Zaldaren.Enums.EmphasisEasing.In => "ease-in",
                Zaldaren.Enums.EmphasisEasing.Out => "ease-out",
                Zaldaren.Enums.EmphasisEasing.InOut => "ease-in-out",
                _ => throw new ArgumentOutOfRangeException(nameof(easing), easing, null)
            };
        }

        /// <summary>
        /// Declares the variable each body template reads, so every type's constant name here must
        /// match the name used in its body in FormatStrings.
        /// </summary>
        private static string GetAnimationSpecificConstants(IShapeEmphasisAnimation animation, bool reverse)
        {
            string GetTeeterConstants()
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.AppendLine(string.Format(FormatStrings.ConstTeeterAmount, GetTeeterAmount(animation.EmphasisAmount).ToString(CultureInfo.InvariantCulture)));
                // Right starts with a negative rotation. Any other direction, or an animation that
                // isn't an IShapeTeeterAnimation, gets the opposite pattern.
                builder.AppendLine(string.Format(FormatStrings.ConstTeeterSigns, ((animation as IShapeTeeterAnimation)?.TeeterDirection == Zaldaren.DataModel.Animations.Emphasis.TeeterDirection.Right) ? "['-', '', '-']" : "['', '-', '']"));
                return builder.ToString();
            }

            return animation.EmphasisType switch
            {
                ShapeEmphasisAnimation.Pulse => string.Format(FormatStrings.ConstPulseAmount, GetPulseAmount(animation.EmphasisAmount).ToString(CultureInfo.InvariantCulture)),
                ShapeEmphasisAnimation.Grow => string.Format(FormatStrings.ConstGrowAmount, GetGrowAmount(animation.EmphasisAmount, reverse).ToString(CultureInfo.InvariantCulture)),
                ShapeEmphasisAnimation.Shrink => string.Format(FormatStrings.ConstShrinkAmount, GetShrinkAmount(animation.EmphasisAmount, reverse).ToString(CultureInfo.InvariantCulture)),
                ShapeEmphasisAnimation.Shake => string.Format(FormatStrings.ConstShakeAmount, GetShakeAmount(animation.EmphasisAmount).ToString(CultureInfo.InvariantCulture)),
                ShapeEmphasisAnimation.Teeter => GetTeeterConstants(),
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Pulse accepts only Low, Medium and High; Restore or any other value throws.
        /// </summary>
        private static float GetPulseAmount(Zaldaren.Enums.EmphasisAmount amount)
        {
            return amount switch
            {
                Zaldaren.Enums.EmphasisAmount.Low => 0.03f,
                Zaldaren.Enums.EmphasisAmount.Medium => 0.07f,
                Zaldaren.Enums.EmphasisAmount.High => 0.1f,
                _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null)
            };
        }

        /// <summary>
        /// reverse takes precedence over the amount and gives 0, a target scale of 1; Restore also
        /// gives 0. Medium gives 0.2, a target scale of 1.2.
        /// </summary>
        private static float GetGrowAmount(Zaldaren.Enums.EmphasisAmount amount, bool reverse)
        {
            return reverse ? 0
                : amount switch
            {
                Zaldaren.Enums.EmphasisAmount.Low => 0.1f,
                Zaldaren.Enums.EmphasisAmount.Medium => 0.2f,
                Zaldaren.Enums.EmphasisAmount.High => 0.3f,
                Zaldaren.Enums.EmphasisAmount.Restore => 0,
                _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null)
            };
        }

        /// <summary>
        /// Same table as grow, but ShrinkBody subtracts it: High 0.3 gives scale 0.7.
        /// </summary>
        private static float GetShrinkAmount(Zaldaren.Enums.EmphasisAmount amount, bool reverse)
        {
            return reverse ? 0
                : amount switch
            {
                Zaldaren.Enums.EmphasisAmount.Low => 0.1f,
                Zaldaren.Enums.EmphasisAmount.Medium => 0.2f,
                Zaldaren.Enums.EmphasisAmount.High => 0.3f,
                Zaldaren.Enums.EmphasisAmount.Restore => 0,
                _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null)
            };
        }

        /// <summary>
        /// Pixel offsets for the horizontal translate; there is no Restore case, so Restore throws.
        /// </summary>
        private static float GetShakeAmount(Zaldaren.Enums.EmphasisAmount amount)
        {
            return amount switch
            {
                Zaldaren.Enums.EmphasisAmount.Low => 1.0f,
                Zaldaren.Enums.EmphasisAmount.Medium => 2.0f,
                Zaldaren.Enums.EmphasisAmount.High => 5.0f,
                _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null)
            };
        }

        /// <summary>
        /// Degrees of rotation; High swings 10 degrees each way.
        /// </summary>
        private static float GetTeeterAmount(Zaldaren.Enums.EmphasisAmount amount)
        {
            return amount switch
            {
                Zaldaren.Enums.EmphasisAmount.Low => 2f,
                Zaldaren.Enums.EmphasisAmount.Medium => 4f,
                Zaldaren.Enums.EmphasisAmount.High => 10f,
                _ => throw new ArgumentOutOfRangeException(nameof(amount), amount, null)
            };
        }

        /// <summary>
        /// Must cover the same types as GetAnimationSpecificConstants, since each body reads the
        /// constant declared there.
        /// </summary>
        private static string GetAnimationSpecificBody(IShapeEmphasisAnimation animation)
        {
            return animation.EmphasisType switch
            {
                ShapeEmphasisAnimation.Pulse => FormatStrings.PulseBody,
                ShapeEmphasisAnimation.Grow => FormatStrings.GrowBody,
                ShapeEmphasisAnimation.Shrink => FormatStrings.ShrinkBody,
                ShapeEmphasisAnimation.Shake => FormatStrings.ShakeBody,
                ShapeEmphasisAnimation.Teeter => FormatStrings.TeeterBody,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }
}
