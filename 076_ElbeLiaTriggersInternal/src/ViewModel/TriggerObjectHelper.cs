/*
 * Static queries that decide which shapes and operators a trigger may refer to. Source shapes are
 * chosen by the trigger's event name and target shapes by its action. Both read the trigger's
 * slide and its root slide, and target queries also read the root's sub-slides. On a layer, some
 * queries add the root slide's shapes to the layer's own. The drag, drop, intersect, hover and
 * click-outside lists share one filter that drops sounds, interactions, motion paths and dials
 * that cannot raise the event. Unknown event names throw rather than return an empty list.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using ProjectAction = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal static class TriggerObjectHelper
    {
        /// <summary>
        /// The shape's own GUID is checked first. A marker shape also answers for the GUIDs of its
        /// description box and title box, so a GUID of either box counts as the marker.
        /// </summary>
        public static bool ShapeHasGuid(Guid guid, Zaldaren.Design.IShape shape)
        {
            if (guid.Equals(shape.Guid))
            {
                return true;
            }
            if (shape is IMarkerShape markerShape)
            {
                if (guid.Equals(markerShape.DescriptionBox.Guid) ||
                    guid.Equals(markerShape.TitleBox.Guid))
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// On a layer, the layer's shapes come first, then the root slide's. On any other slide,
        /// only that slide's shapes are returned.
        /// </summary>
        public static IEnumerable<IShape> GetShapesIncludingRoot(this ITrigger trigger) =>
        	trigger.Slide.IsLayer ? trigger.Slide.Shapes.Concat(trigger.Slide.RootSlide.Shapes) : trigger.Slide.Shapes;

		public static IEnumerable<IShape> GetEventSourceShapes(ITrigger trigger)
        {
            switch (trigger.OnStringEvent)
            {
                // standard (Mouse) events
                case "OnClick":
                case "OnNextButtonClick":
                case "OnPrevButtonClick":
                case "OnDoubleClick":
                case "OnRightClick":
                    // All click-like events, double and right click included, filter on support
                    // for "OnClick" and drop non-visual shapes. Only this branch is materialized
                    // into a list; the others stay lazy and re-read the slide each time they are
                    // enumerated.
                    return trigger.Slide.Shapes.Where(shape => shape.CanHaveTriggers && shape.SupportsEvent("OnClick") && !shape.IsNonVisual).ToList();
                case "OnClicksOutSide":
                    // Click-outside keeps the trigger's own source shape in the list, unlike the
                    // drag, drop, intersect and hover list.
                    return GetValidMultipleSourceShapes(trigger, false);
                case "OnStateChange":
                    // When the action is changeShapeState, the shape whose state this same trigger
                    // sets is left out, so it is not offered as the source of its own state
                    // change.
                    return GetShapesIncludingRoot(trigger).Where(shape => shape.SupportsStates && (trigger.Action != ProjectAction.changeShapeState || !trigger.SetShapeStateGuid.Equals(shape.Guid)));
                case "OnMediaComplete":
                    return GetShapesIncludingRoot(trigger).Where(shape => shape.IsSound || shape.IsVideo);

                case "OnVariableValueChange":
                    // Source shape not required for this event
                    return Enumerable.Empty<IShape>();

                // Other events
                case "OnHover":
                case "OnStart":
                case "OnEntersSlide":
                case "OnLeavesSlide":
                case "OnSliderMoves":
                case "OnMouseHover":
                case "OnStopIntersect":
                case "OnTimelineEvent":
                case "ContentOpen":
                case "OnIntersect":
                case "OnLostFocus":
                case "OnDialTurns":
                case "ContentClosing":
                case "OnAnimationComplete":
                case "OnDrop":
                case "OnKeyPress":
                case "OnEnd":
                    // The remaining events ask each shape whether it supports the exact event
                    // name. Motion paths and shapes that cannot have triggers are left out.
                    return trigger.Slide.Shapes.Where(shape =>
		                    !shape.IsMotionPath &&
		                    shape.CanHaveTriggers &&
		                    shape.SupportsEvent(trigger.OnStringEvent));
                // An event name not listed above throws NotImplementedException, so a new event
                // must be added here before this method can serve it.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns shapes that may be the other party of an intersect, stop-intersect, drop or
        /// hover trigger. The shared filter here also removes the trigger's own source object. Any
        /// other event throws NotSupportedException.
        /// </summary>
        public static IEnumerable<IShape> GetDragDropOrIntersectionShapes(ITrigger trigger)
        {
            switch (trigger.OnStringEvent)
            {
                case "OnIntersect":
                case "OnStopIntersect":
                case "OnDrop":
                case "OnHover":
                    return GetValidMultipleSourceShapes(trigger, true);
                    
                default:
                    throw new NotSupportedException();
                
            }
        }

        /// <summary>
        /// Gets the action target shapes
        /// </summary>
        public static IEnumerable<IShape> GetActionTargetShapes(ITrigger trigger)
        {
            bool SupportsStates(IShape shape) => !shape.IsMotionPath && shape.SupportsStates;
            bool SupportsMotionPathAnimation(IShape shape) => !shape.IsMotionPath && shape.SupportsMotionPathAnimation && !shape.IsNonVisual;

            switch (trigger.Action)
            {
                case ProjectAction.changeShapeState:
                    // On a layer, state targets are the root slide's shapes plus this layer's, not
                    // other layers'. Elsewhere, as for the actions below, the root slide and every
                    // one of its sub-slides are searched. Motion paths are never state targets.
                    return trigger.Slide.IsLayer
                        ? trigger.Slide.RootSlide.Shapes.Concat(trigger.Slide.Shapes).Where(SupportsStates)
                        : trigger.Slide.RootSlide.Shapes.Concat(trigger.Slide.RootSlide.SubSlides.SelectMany(subSlide => subSlide.Shapes)).Where(SupportsStates);
                case ProjectAction.Move:
                    return trigger.Slide.RootSlide.Shapes.Concat(trigger.Slide.RootSlide.SubSlides.SelectMany(subSlide => subSlide.Shapes)).Where(SupportsMotionPathAnimation);
                case ProjectAction.pauseMedia:
                case ProjectAction.playMedia:
                case ProjectAction.stopMedia:
                    return trigger.Slide.RootSlide.Shapes.Concat(trigger.Slide.RootSlide.SubSlides.SelectMany(subSlide => subSlide.Shapes)).Where(shape => shape.IsVideo || shape.IsSound);
                case ProjectAction.Emphasize:
                    return trigger.Slide.RootSlide.Shapes.Concat(trigger.Slide.RootSlide.SubSlides.SelectMany(subSlide => subSlide.Shapes)).Where(shape => shape.SupportsEmphasisAnimation);
                case ProjectAction.SetFocus:
                    return trigger.Slide.RootSlide.Shapes.Concat(trigger.Slide.RootSlide.SubSlides.SelectMany(subSlide => subSlide.Shapes)).Where(shape => !(shape.LegacyShape is IWebObjectShape));
                // Submitting an interaction looks only at the root slide's shapes, not at its
                // sub-slides.
                case ProjectAction.submitInteraction:
                    return trigger.Slide.RootSlide.Shapes.Where(shape => shape.IsInteraction);
                // Actions without target shapes yield an empty sequence rather than throwing.
                default:
                    return Enumerable.Empty<IShape>();
            }
        }

        /// <summary>
        /// An assignment operator must be known for the variable's data type and must not be
        /// conditional. The comparison check below is the same but requires a conditional operator,
        /// so no operator passes both.
        /// </summary>
        public static bool OperatorValidForVariableAssignment(Operators value, IVariable variable) => value != Operators.None && OperatorDataValues.ContainsVarDataType(new[] { variable.VariableDataType }, value) && !OperatorDataValues.IsConditional(value);

        public static bool OperatorValidForVariableComparison(Operators value, IVariable variable) => value != Operators.None && OperatorDataValues.ContainsVarDataType(new[] { variable.VariableDataType }, value) && OperatorDataValues.IsConditional(value);

        /// <summary>
        /// A null state or shape gives false. "Normal" and "Hidden" match in any case, while other
        /// names must match a StateNames entry exactly: "hidden" is true, but "selected" is false
        /// against a stored "Selected".
        /// </summary>
        public static bool ShapeHasState(IShape shape, string state)
        {
            if (state == null || shape == null)
            {
                return false;
            }
            // Normal and Hidden are always available
            if (state.Equals("Normal", StringComparison.OrdinalIgnoreCase)
             || state.Equals("Hidden", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return shape.StateNames.Any(name => name == state);
        }

        /// <summary>
        /// True only for the three fixed GUIDs held in TriggerCollection's nextbuttonTriggerGuid,
        /// PrevButtonTriggerGuid and submitbuttonTriggerGuid.
        /// </summary>
        public static bool IsNavigationButtonGuid(Guid guid) => new[]
        {
            TriggerCollection.nextbuttonTriggerGuid,
            TriggerCollection.PrevButtonTriggerGuid,
            TriggerCollection.submitbuttonTriggerGuid
        }.Contains(guid);

        /// <summary>
        /// Shared filter for multi-shape events. It drops sounds, interactions, shapes whose parent
        /// is an interaction (a shape with no parent passes) and motion paths. It also drops the
        /// trigger's SourceObjectGuid shape when asked, and dials whose conversion rules cannot
        /// create a trigger for this event. Shapes without a dial always pass that last test.
        /// </summary>
        private static IEnumerable<IShape> GetValidMultipleSourceShapes(ITrigger trigger, bool filterSourceObject) => trigger.Slide.Shapes.Where(shape => !shape.IsSound &&
                                                                                                                                                     !shape.IsInteraction &&
                                                                                                                                                     shape.Parent?.IsInteraction != true &&
                                                                                                                                                     (!filterSourceObject || !shape.Guid.Equals(trigger.SourceObjectGuid)) &&
                                                                                                                                                     !shape.IsMotionPath &&
                                                                                                                                                     (shape.DialData.DialType == DialType.None || new DialConversionRules().CanCreateTriggerForEvent(shape.DialData, trigger.OnStringEvent)));
    }
}
