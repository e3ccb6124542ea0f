/*
 * Static queries used when editing triggers. They answer which shapes can be a trigger's event
 * source, its action target or its multi-object set, which guids a trigger refers to, whether its
 * source object is valid, and which operators fit a variable. The event-based methods switch on
 * OnStringEvent and throw for events they do not handle. IsSourceObjectValid reuses
 * GetEventSourceShapes through IsSourceShapeValid. TriggerList uses GetReferencedShapeGuids to
 * decide which shapes to watch for changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Action = Zaldaren.Design.Triggers.Action;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal static class TriggerObjectHelper
    {
        public static IEnumerable<IShape> GetEventSourceShapes(ITrigger trigger)
        {
            switch (trigger.OnStringEvent) {
                case "OnClick":
                case "OnNextButtonClick":
                case "OnPrevButtonClick":
                case "OnDoubleClick":
                case "OnRightClick": 
                    // All five click-like events draw on shapes that support OnClick, with
                    // non-visual shapes excluded. The result is materialised as a list.
                    return trigger.Slide.Shapes.Where(shape => shape.CanHaveTriggers && shape.SupportsEvent("OnClick") && !shape.IsNonVisual).ToList();
                case "OnClicksOutSide":
                    return GetValidMultipleSourceShapes(trigger, false);
                case "OnStateChange":
                    // Sounds, motion paths and interactions are excluded. So is the shape whose
                    // state this trigger sets: a trigger that sets shape A's state cannot be fired
                    // by A's own state change.
                    return trigger.Slide.Shapes.Where(shape => !shape.IsSound && !shape.IsMotionPath && !shape.IsInteraction && !(trigger.Action == Action.SetStateOfObject && trigger.SetShapeStateGuid.Equals(shape.Guid)));
                case "OnMediaComplete":
                    // On a layer, sound and video on the root slide also count, and the layer's
                    // own shapes come first.
                    return trigger.Slide.IsLayer 
                        ? trigger.Slide.Shapes.Concat(trigger.Slide.RootSlide.Shapes).Where(shape => shape.IsSound || shape.IsVideo) 
                        : trigger.Slide.Shapes.Where(shape => shape.IsSound || shape.IsVideo);
                case "OnVariableValueChange":
                    // Variable-change triggers have no source shape.
                    return Enumerable.Empty<IShape>();
                case "OnEntersSlide":
                case "OnLeavesSlide":
                case "OnAnimationComplete":
                case "OnMouseHover":
                case "OnIntersect":
                case "OnStopIntersect":
                case "OnDrop":
                case "OnHover":
                case "OnLostFocus":
                case "OnStart":
                case "OnKeyPress":
                case "OnTimelineEvent":
                case "OnEnd":
                case "OnDialTurns":
                case "OnSliderMoves":
                    // Each remaining event takes the shapes that support that exact event string.
                    return trigger.Slide.Shapes.Where(shape => !shape.IsMotionPath && shape.CanHaveTriggers && shape.SupportsEvent(trigger.OnStringEvent));

            }

            // Any event string not listed above, including null, reaches this throw.
            throw new NotImplementedException();
        }

        public static IEnumerable<IShape> GetDragDropOrIntersectionShapes(ITrigger trigger)
        {
            if (trigger.OnStringEvent.Equals("OnIntersect")
                || trigger.OnStringEvent.Equals("OnStopIntersect")
                || trigger.OnStringEvent.Equals("OnDrop")
                || trigger.OnStringEvent.Equals("OnHover"))
            {
                // Passing true also removes the trigger's own source shape, so an object cannot,
                // for example, intersect itself.
                return GetValidMultipleSourceShapes(trigger, true);
            }
            throw new NotSupportedException();
        }

        public static IEnumerable<Guid> GetReferencedShapeGuids(ITrigger trigger)
        {
            // All nine single-target guids are included whatever the action, so the result has at
            // least nine entries. Duplicates are kept, and callers such as TriggerList deduplicate
            // them.
            var targetShapes = new List<Guid>
            {
                trigger.SetShapeStateGuid,
                trigger.MotionPathGuid,
                trigger.PlayVideoGuid,
                trigger.PauseVideoGuid,
                trigger.StopVideoGuid,
                trigger.PlaySoundGuid,
                trigger.PauseSoundGuid,
                trigger.StopSoundGuid,
                trigger.AnimationGuid,
            };

            // A null guid list counts as empty.
            var listSources = targetShapes.Concat(trigger.ClickOutSideObjectGuids ?? Enumerable.Empty<Guid>())
                .Concat(trigger.IntersectObjectGuids ?? Enumerable.Empty<Guid>())
                .Concat(trigger.StopIntersectObjectGuids ?? Enumerable.Empty<Guid>())
                .Concat(trigger.DropObjectGuids ?? Enumerable.Empty<Guid>())
                .Concat(trigger.HoverObjectGuids ?? Enumerable.Empty<Guid>())
                .Concat(trigger.StatesObjectsGuids ?? Enumerable.Empty<Guid>()).ToList();

            // When a legacy trigger is present, its guid is appended as one more referenced
            // object.
            if (trigger.LegacyITrigger != null)
            {
                listSources = listSources.Concat(new List<Guid>
                {
                    trigger.LegacyITrigger.Guid

                }).ToList();
            }

            return listSources;
        }

        public static IEnumerable<IShape> GetActionTargetShapes(ITrigger trigger)
        {

            // Only these two actions have a list of target shapes; every other action gets an
            // empty one.
            if (trigger.Action != Action.SetStateOfObject && trigger.Action != Action.PlayMotionPathAnimation) 
                return Enumerable.Empty<IShape>();

            var filter = trigger.Action == Action.SetStateOfObject
                ? new Func<IShape, bool>(shape => shape.SupportsStates)
                : new Func<IShape, bool>(shape => shape.SupportsMotionPathAnimation && !shape.IsNonVisual);

            // Targets come from the root slide and every one of its subslides, so a trigger on a
            // layer can target shapes outside that layer. Motion paths are never targets.
            return trigger.Slide.RootSlide.Shapes
                .Concat(trigger.Slide.RootSlide.SubSlides.SelectMany(subSlide => subSlide.Shapes))
                .Where(shape => !shape.IsMotionPath && filter(shape));
        }

        public static bool IsSourceObjectValid(ITrigger trigger)
        {
            switch (trigger.OnStringEvent)
            {
                case "OnKeyPress":
                    // A key press source is valid if it is the slide itself or a valid source
                    // shape.
                    return trigger.Slide.Guid.Equals(trigger.SourceObjectGuid) || IsSourceShapeValid(trigger);
                case "OnClick":
                case "OnNextButtonClick":
                case "OnPrevButtonClick":
                    // The built-in previous, next and submit button guids are accepted as sources
                    // without any shape lookup.
                    return new[]
                        {
                            TriggerCollection.PrevButtonTriggerGuid,
                            TriggerCollection.nextbuttonTriggerGuid,
                            TriggerCollection.submitbuttonTriggerGuid
                        }.Contains(trigger.SourceObjectGuid) || IsSourceShapeValid(trigger);
                case "OnStart":
                case "OnEnd":
                    // Start and end triggers are also valid when the legacy trigger's guid equals
                    // the slide's guid.
                    return trigger.LegacyITrigger.Guid.Equals(trigger.Slide.Guid) || IsSourceShapeValid(trigger);
                case "OnTimelineEvent":
                    return true;
                case "OnDoubleClick":
                case "OnRightClick":
                case "OnMediaComplete":
                case "OnEntersSlide":
                case "OnLeavesSlide":
                case "OnAnimationComplete":
                case "OnMouseHover":
                case "OnIntersect":
                case "OnStopIntersect":
                case "OnDrop":
                case "OnHover":
                case "OnLostFocus":
                case "OnDialTurns":
                case "OnSliderMoves":
                    return IsSourceShapeValid(trigger);
                case "OnClicksOutSide":
                case "OnStateChange":
                    // These events use object lists rather than one source, so asking for a single
                    // source throws.
                    throw new NotSupportedException($"Event '{trigger.OnStringEvent}' does not have a single source object");
                case "OnVariableValueChange":
                    // The source is valid when the watched variable guid is among the trigger's
                    // Variables.
                    return trigger.Variables.Any(variable => variable.Guid.Equals(trigger.VariableChangeGuid));
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// An assignment operator must not be None, must support the variable's data type and must
        /// not be conditional. The comparison check differs only in requiring a conditional
        /// operator, so for a given type no operator passes both.
        /// </summary>
        public static bool OperatorValidForVariableAssignment(Operators value, IVariable variable)
        {
            return value != Operators.None && OperatorDataValues.ContainsVarDataType(new[] { variable.VariableDataType }, value)
                   && !OperatorDataValues.IsConditional(value);
        }

        public static bool OperatorValidForVariableComparison(Operators value, IVariable variable)
        {
            return value != Operators.None && OperatorDataValues.ContainsVarDataType(new[] { variable.VariableDataType }, value)
                   && OperatorDataValues.IsConditional(value);
        }

        /// <summary>
        /// "Normal" and "Hidden" are accepted for any shape and in any letter case. Other names
        /// must match one of the shape's state names exactly, including case.
        /// </summary>
        public static bool ShapeHasState(IShape shape, string state)
        {
            if (state == null)
                return false;

            if (state.Equals("Normal", StringComparison.OrdinalIgnoreCase) ||
                state.Equals("Hidden", StringComparison.OrdinalIgnoreCase))
                return true;

            return shape.StateNames.Any(name => name == state);
        }

        private static bool IsSourceShapeValid(ITrigger trigger)
        {
            return GetEventSourceShapes(trigger).Any(shape => shape.Guid.Equals(trigger.SourceObjectGuid));
        }

        private static IEnumerable<IShape> GetValidMultipleSourceShapes(ITrigger trigger, bool filterSourceObject)
        {

            // Sounds, interactions, shapes whose parent is an interaction, and motion paths are
            // excluded, and the source is also excluded when asked. A dial shape passes only when
            // the dial rules allow this event; a new DialConversionRules is created for each dial
            // shape checked.
            return trigger.Slide.Shapes.Where(
                    shape =>
                        !shape.IsSound && !shape.IsInteraction && !(shape.Parent?.IsInteraction ?? false) &&
                        (!filterSourceObject || !shape.Guid.Equals(trigger.SourceObjectGuid)) && !shape.IsMotionPath &&
                        (shape.DialData.DialType == DialType.None || new DialConversionRules().CanCreateTriggerForEvent(shape.DialData, trigger.OnStringEvent)));
        }
    }
}
