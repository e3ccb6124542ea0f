/*
 * Fills in default event settings for a trigger after its event name changes, using the slide's
 * current selection and what the trigger already holds. Initialize collects the valid event source
 * shapes, the selected shape GUIDs and their overlap, then switches on the raw event string. Each
 * branch writes through the Ungrouped accessor of one of the injected unit factories. Most
 * branches return early when the stored value still points into the valid source shapes, so a
 * choice the user already made is kept. InitializeAnimation is called from the OnAnimationComplete
 * branch to choose an animation for a source shape that is already valid.
 */
using System;
using System.Linq;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.ThreeSixty.Facade;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class EventInitializer
    {
        private readonly SourceObjectGuidUnitFactory sourceObjectGuidUnitFactory;
        private readonly StatesObjectsGuidsUnitFactory statesObjectsGuidsUnitFactory;
        private readonly VariableChangedUnitFactory variableChangedUnitFactory;
        private readonly AnimationGuidUnitFactory animationGuidUnitFactory;
        private readonly CustomActionBoolDataUnitFactory customActionBoolDataUnitFactory;

        public EventInitializer(SourceObjectGuidUnitFactory sourceObjectGuidUnitFactory,
            StatesObjectsGuidsUnitFactory statesObjectsGuidsUnitFactory,
            VariableChangedUnitFactory variableChangedUnitFactory,
            AnimationGuidUnitFactory animationGuidUnitFactory,
            CustomActionBoolDataUnitFactory customActionBoolDataUnitFactory)
        {
            this.sourceObjectGuidUnitFactory = sourceObjectGuidUnitFactory;
            this.statesObjectsGuidsUnitFactory = statesObjectsGuidsUnitFactory;
            this.variableChangedUnitFactory = variableChangedUnitFactory;
            this.animationGuidUnitFactory = animationGuidUnitFactory;
            this.customActionBoolDataUnitFactory = customActionBoolDataUnitFactory;
        }

        public void Initialize(ITrigger trigger)
        {
            // Object selected
            var validSourceShapes = TriggerObjectHelper.GetEventSourceShapes(trigger).ToList();
            // The selection comes from the whole slide, so it can include shapes that are not
            // valid sources for this trigger.
            var selectedShapeGuids = trigger.Slide.SelectedShapes.Select(shape => shape.Guid).ToList();

            // Keeps only selected shapes that are also valid event sources, in selection order.
            // This list feeds the OnStateChange branch only.
            var intersectedShapes = selectedShapeGuids.Intersect(validSourceShapes.Select(shape => shape.Guid)).ToList();

            // The switch matches exact strings. An event name that is not listed leaves the
            // trigger unchanged.
            switch (trigger.OnStringEvent)
            {
                case "OnClick":
                case "OnDoubleClick":
                case "OnRightClick":
                case "OnMouseHover":
                    // Do not overwrite values
                    if (IsValidSelection()) return;

                    // Do not set if a next/previous button
                    if (TriggerObjectHelper.IsNavigationButtonGuid(sourceObjectGuidUnitFactory.Ungrouped.GetCurrent(trigger))) return;

                    // OrderByDescending on a bool puts true first. Selected shapes therefore come
                    // before unselected ones, and within each group buttons come first. Example: A
                    // is selected but not a button, B is an unselected button, so A wins.
                    var shape = validSourceShapes.OrderByDescending(shape => selectedShapeGuids.Contains(shape.Guid))
                        .ThenByDescending(shape => shape.LegacyShape is IButtonShape)
                        .FirstOrDefault();

                    // With no valid source shapes, the source falls back to the slide's first
                    // enabled player button.
                    var guid = shape?.Guid ?? trigger.Slide.FirstEnabledPlayerButtonGuid;

                    sourceObjectGuidUnitFactory.Ungrouped.SetValue(trigger, guid);

                    return;

                case "OnStateChange":
                    // Runs only when the selection includes valid sources. SetIfEmpty is used so
                    // an existing list of state objects is not replaced.
                    if (!intersectedShapes.Any()) return;

                    statesObjectsGuidsUnitFactory.Ungrouped.SetIfEmpty(trigger, intersectedShapes);

                    return;

                case "OnAnimationComplete":
                    // A source that is still valid and still found on the trigger is kept, and
                    // only its animation choice is refreshed.
                    if (IsValidSelection())
                    {
                        var sourceShape = trigger.FindShape(sourceObjectGuidUnitFactory.Ungrouped.GetCurrent(trigger));
                        if (sourceShape != null)
                        {
                            InitializeAnimation(trigger, sourceShape);
                            return;
                        }
                    }

                    // Prefers selected shapes first, then shapes that have entrance animations or
                    // motion paths.
                    var shape2 = validSourceShapes.OrderByDescending(shape => selectedShapeGuids.Contains(shape.Guid))
                        .ThenByDescending(shape => shape.Animations.Any() || shape.MotionPaths.Any())
                        .FirstOrDefault();

                    // When there are no valid source shapes, the existing source is left as it is.
                    if (shape2 != null)
                    {
                        sourceObjectGuidUnitFactory.Ungrouped.SetValue(trigger, shape2.Guid);
                        return;
                    }

                    return;

                case "OnEntersSlide":
                case "OnLeavesSlide":
                case "OnSliderMoves":
                case "OnLostFocus":
                case "OnDialTurns":
                case "OnMediaComplete":
                    // Do not overwrite values
                    if (IsValidSelection()) return;

                    // Picks a selected valid shape if there is one, otherwise the first valid
                    // shape. With none at all, the source is cleared to Guid.Empty.
                    var sliderShape = validSourceShapes.OrderByDescending(shape => selectedShapeGuids.Contains(shape.Guid)).FirstOrDefault();

                    sourceObjectGuidUnitFactory.Ungrouped.SetValue(trigger, sliderShape?.Guid ?? Guid.Empty);

                    return;

                case "OnTimelineEvent":
                    // Timeline events use the slide itself as their source. The value is written
                    // only when it differs, and when it already matches, control breaks out of the
                    // switch.
                    if (!trigger.Slide.Guid.Equals(trigger.SourceObjectGuid))
                    {
                        sourceObjectGuidUnitFactory.Ungrouped.SetValue(trigger, trigger.Slide.Guid);
                        return;
                    }
                    break;

                case "OnVariableValueChange":
                    // Do not overwrite values
                    if (trigger.Variables.Any(variable => variable.Guid.Equals(variableChangedUnitFactory.Ungrouped.GetCurrent(trigger)?.Guid))) return;

                    // Set the Variable to use

                    // Get dial/slider variables
                    var variableControl = selectedShapeGuids.Select(trigger.FindShape)
                        .Where(shape => shape != null)
                        .Select(shape => VariableControlConverter.ConvertToVariableControl(shape.LegacyShape))
                        .FirstOrDefault();

                    // variableControl comes from the first selected shape that the trigger can
                    // resolve, and it may be null for non-controls. Ordering puts that control's
                    // variable first, then system variables; a trigger with no variables yields
                    // null.
                    var variable = trigger.Variables.OrderByDescending(variable => variableControl != null && variableControl.Variable.Guid.Equals(variable.Guid))
                        .ThenByDescending(variable => variable.VariableType == VariableType.System)
                        .FirstOrDefault();

                    variableChangedUnitFactory.Ungrouped.SetValue(trigger, variable);

                    return;

                case "OnHover":
                case "OnIntersect":
                    // Only the executeJavaScript action gets the custom bool data set to true.
                    // These events otherwise break out with nothing written.
                    if (trigger.Action == Zaldaren.Design.Triggers.Action.executeJavaScript)
                    {
                        customActionBoolDataUnitFactory.Ungrouped.SetValue(trigger, true);
                    }

                    break;
            }

            // Reads the current source GUID at each call, so it reflects any value written earlier
            // in the same call.
            bool IsValidSelection() => validSourceShapes.Select(shape => shape.Guid).Contains(sourceObjectGuidUnitFactory.Ungrouped.GetCurrent(trigger));
        }

        /// <summary>
        /// The current animation GUID is kept when it matches any of the shape's motion path GUIDs,
        /// entrance animation type GUIDs or emphasis animation GUIDs.
        /// </summary>
        public void InitializeAnimation(ITrigger trigger, IShape sourceShape)
        {
            // We have the correct animation, do not overwrite
            if (sourceShape.MotionPaths.Select(path => path.Guid)
                .Concat(sourceShape.Animations.Select(animation => animation.AnimationType.GetGuid()))
                .Concat(sourceShape.EmphasisAnimations.Select(emphasis => emphasis.Guid))
                .Contains(animationGuidUnitFactory.Ungrouped.GetCurrent(trigger))) return;

            // Fallback order is the first motion path, then the first entrance animation type,
            // then the first emphasis animation. A shape with none of them gets Guid.Empty.
            animationGuidUnitFactory.Ungrouped.SetValue(trigger, sourceShape.MotionPaths.FirstOrDefault()?.Guid
                                                      ?? sourceShape.Animations.FirstOrDefault()?.AnimationType.GetGuid()
                                                      ?? sourceShape.EmphasisAnimations.FirstOrDefault()?.Guid
                                                      ?? Guid.Empty);
        }
    }
}
