/*
 * Turns a trigger into display text by choosing a text factory keyed by its event id or by its
 * action, and turns a condition into the resource text that describes it. GetFromEvent and
 * GetFromAction both hand the trigger and the list grouping to the chosen factory's Create, so the
 * factory decides how the grouping shapes the text. GetFromCondition returns fixed resource
 * strings for shape-state and lightbox conditions. For variable conditions it builds a resource
 * key from the operator, the useIf flag and the compared data type. Both maps are built once and
 * shared by every call.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Both maps are static readonly, so each factory instance is reused for every trigger with its
    /// key, and any state a factory holds is shared across those triggers. The resource strings
    /// passed to the factory constructors are read once, when the class is first used, so those
    /// factories keep the texts of the culture current at that moment.
    /// </summary>
    internal static class TriggerTextProvider
    {

        /// <summary>
        /// Resource key template filled by GetFromCondition: the operator name, then an empty
        /// string or NoIf, then Value or Variable. Example: Equals, useIf false, data type
        /// UserVariable gives the key VariableEqualsNoIfValue.
        /// </summary>
        private const string VariableResourceFormat = "Variable{0}{1}{2}";
        /// <summary>
        /// Second key part, used only when useIf is false; otherwise the empty string takes its
        /// place.
        /// </summary>
        private const string NoIf = "NoIf";
        /// <summary>
        /// Third key part when the condition's data type is UserVariable.
        /// </summary>
        private const string Value = "Value";
        /// <summary>
        /// Third key part for every other data type of a variable condition.
        /// </summary>
        private const string Variable = "Variable";

        /// <summary>
        /// Maps the event id string to its text factory. GetFromEvent indexes it directly, so an id
        /// missing here makes it throw KeyNotFoundException. The default string comparer is ordinal
        /// and case-sensitive, so an id that differs only in case is not found. The three click ids
        /// each get their own OnClickTriggerTextFactory instance, and similar events share a
        /// factory type configured with different resource texts.
        /// </summary>
        private static readonly Dictionary<string, ITriggerTextFactory> EventIdTextMap = new Dictionary<string, ITriggerTextFactory>
            {
                {"OnClick", new OnClickTriggerTextFactory()},
                {"OnNextButtonClick", new OnClickTriggerTextFactory()},
                {"OnPrevButtonClick", new OnClickTriggerTextFactory()},
                {
                    "OnDoubleClick",
                    new ClickTriggerTextFactory(
                        Design.Properties.Resources.UserDoubleClick,
                        Design.Properties.Resources.UserDoubleClicksHyperlink,
                        Properties.WizardResources.UserDoubleClicksEvent)
                },
                {
                    "OnRightClick",
                    new ClickTriggerTextFactory(
                        Design.Properties.Resources.UserRightClick,
                        Design.Properties.Resources.UserRightClicksHyperlink,
                        Properties.WizardResources.UserRightClicksEvent)
                },
                {
                    "OnEntersSlide",
                    new SingleSourceTriggerTextFactory(
                        Design.Properties.Resources.ObjectEntersSlide,
                        Properties.WizardResources.EntersSlideEvent)
                },
                {
                    "OnLeavesSlide",
                    new SingleSourceTriggerTextFactory(
                        Design.Properties.Resources.ObjectLeavesSlide,
                        Properties.WizardResources.LeavesSlideEvent)
                },
                {"OnAnimationComplete", new AnimationCompletesTriggerTextFactory()},
                {
                    "OnMouseHover",
                    new SingleSourceTriggerTextFactory(
                        Design.Properties.Resources.UserHover,
                        Properties.WizardResources.MouseHoverEvent)
                },
                {"OnClicksOutSide", new ClickOutsideTriggerTextFactory()},
                {"OnStateChange", new ObjectStateChangeTriggerTextFactory()},
                {"OnIntersect", new ObjectIntersectsTriggerTextFactory()},
                {"OnStopIntersect", new ObjectStopIntersectingTriggerTextFactory()},
                {"OnDrop", new ObjectDroppedTriggerTextFactory()},
                {"OnHover", new ObjectDraggedTriggerTextFactory()},
                {
                    "OnLostFocus",
                    new SingleSourceTriggerTextFactory(
                        Design.Properties.Resources.ObjectLosesFocus,
                        Properties.WizardResources.ObjectLosesFocusEvent)
                },
                {
                    "OnMediaComplete",
                    new SingleNamedSourceTriggerTextFactory(
                        Design.Properties.Resources.MediaCompletes,
                        Properties.WizardResources.MediaCompletesEvent,
                        Design.Properties.Resources.Media,
                        Properties.Resources.PlusMedia)
                },
                {
                    "OnStart",
                    new SingleSourceTriggerTextFactory(
                        Design.Properties.Resources.TimelineStarts,
                        Properties.WizardResources.TimelineStartsEvent)
                },
                {"OnKeyPress", new KeyPressTriggerTextFactory()},
                {"OnTimelineEvent", new TimelineReachesTriggerTextFactory()},
                {
                    "OnEnd",
                    new SingleSourceTriggerTextFactory(
                        Design.Properties.Resources.TimelineEnds,
                        Properties.WizardResources.TimelineEndsEvent)
                },
                {"OnVariableValueChange", new VariableChangesTriggerTextFactory()},
                {
                    "OnDialTurns",
                    new SingleNamedSourceTriggerTextFactory(
                        Design.Properties.Resources.DialTurns,
                        Properties.WizardResources.DialTurnsEvent,
                        Properties.Resources.Dial,
                        Properties.Resources.PlusDial)
                },
                {
                    "OnSliderMoves",
                    new SingleNamedSourceTriggerTextFactory(
                        Design.Properties.Resources.SliderMoves,
                        Properties.WizardResources.SliderMovesEvent,
                        Properties.Resources.Slider,
                        Properties.Resources.PlusSlider)
                }
            };

        /// <summary>
        /// Written as Design.Triggers.Action because System is also imported, and Action alone
        /// would be ambiguous with System.Action. An action with no entry makes GetFromAction throw
        /// KeyNotFoundException. RewindMedia, StopMedia and PlayMedia each get their own
        /// MediaActionTriggerTextFactory instance. ExecuteJavascript passes string.Empty as the
        /// fourth constructor argument, where the other SingleTargetTriggerTextFactory entries pass
        /// a resource text.
        /// </summary>
        private static readonly Dictionary<Zaldaren.Design.Triggers.Action, ITriggerTextFactory> ActionIdTextMap =
            new Dictionary<Design.Triggers.Action, ITriggerTextFactory>
                {
                    {
                        Design.Triggers.Action.JumpToSlide,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.JumpToSlide,
                            Properties.WizardResources.JumpToSlideAction,
                            Resources.Properties.Resources.Slide,
                            Properties.Resources.PlusSlide)
                    },
                    {
                        Design.Triggers.Action.ShowLayer,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.ShowLayer,
                            Properties.WizardResources.ShowLayerAction,
                            Resources.Properties.Resources.Layer,
                            Properties.Resources.PlusLayer)
                    },
                    {
                        Design.Triggers.Action.HideLayer,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.HideLayer,
                            Properties.WizardResources.HideLayerAction,
                            Resources.Properties.Resources.Layer,
                            Properties.Resources.PlusLayer)
                    },
                    {Design.Triggers.Action.NoAction, new NoActionTriggerTextFactory()},
                    {
                        Design.Triggers.Action.SubmitInteraction,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.SubmitInteraction,
                            Properties.WizardResources.SubmitInteractionAction,
                            Design.Properties.Resources.Interaction,
                            Properties.Resources.PlusInteraction)
                    },
                    {
                        Design.Triggers.Action.JumpToScene,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.JumpToScene,
                            Properties.WizardResources.JumpToSceneAction,
                            Design.Properties.Resources.Scene,
                            Properties.Resources.PlusScene)
                    },
                    {
                        Design.Triggers.Action.RewindMedia,
                        new MediaActionTriggerTextFactory()
                    },
                    {
                        Design.Triggers.Action.StopMedia,
                        new MediaActionTriggerTextFactory()
                    },
                    {
                        Design.Triggers.Action.PlayMedia,
                        new MediaActionTriggerTextFactory()
                    },
                    {
                        Design.Triggers.Action.OpenLightbox,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.LightboxSlide,
                            Properties.WizardResources.LightboxAction,
                            Resources.Properties.Resources.Slide,
                            Properties.Resources.PlusSlide)
                    },
                    {
                        Design.Triggers.Action.CloseLightbox,
                        new NoTargetTriggerTextFactory(
                            Design.Properties.Resources.CloseLightbox)
                    },
                    {Design.Triggers.Action.MoveToPosition, new MoveActionTriggerTextFactory()},
                    {Design.Triggers.Action.ModifyVariable, new AdjustVariableTriggerTextFactory()},
                    {Design.Triggers.Action.UpdateObjectState, new ChangeStateTriggerTextFactory()},
                    {
                        Design.Triggers.Action.ExitCourse,
                        new NoTargetTriggerTextFactory(
                            Design.Properties.Resources.ExitCourse)
                    },
                    {
                        Design.Triggers.Action.RestartCourse,
                        new NoTargetTriggerTextFactory(
                            Design.Properties.Resources.RestartCourse)
                    },
                    {
                        Design.Triggers.Action.ExecuteJavascript,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.ExecuteJavascript,
                            Properties.WizardResources.ExecuteJavascriptAction,
                            Design.Properties.Resources.Javascript,
                            string.Empty)
                    },
                    {
                        Design.Triggers.Action.SendEmail,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.SendEmail,
                            Properties.WizardResources.SendEmailAction,
                            Design.Properties.Resources.Email,
                            Properties.Resources.PlusEmail)
                    },
                    {
                        Design.Triggers.Action.OpenUrl,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.JumpToFileUrl,
                            Properties.WizardResources.OpenAction,
                            Design.Properties.Resources.FileOrUrl,
                            Properties.Resources.PlusFileUrl)
                    },
                    {
                        Design.Triggers.Action.PauseTimeline,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.PauseTimeline,
                            Properties.WizardResources.PauseTimelineAction,
                            Design.Properties.Resources.Timeline,
                            Properties.Resources.PlusSlide)
                    },
                    {
                        Design.Triggers.Action.ResumeTimeline,
                        new SingleTargetTriggerTextFactory(
                            Design.Properties.Resources.ResumeTimeline,
                            Properties.WizardResources.ResumeTimelineAction,
                            Design.Properties.Resources.Timeline,
                            Properties.Resources.PlusSlide)
                    },
                    {
                        Design.Triggers.Action.CompleteCourse,
                        new CompleteCourseTriggerTextFactory()
                    }
                };

        /// <summary>
        /// Returns the text of the trigger's event part from the factory registered for
        /// trigger.TriggerEvent.Id. An unregistered id throws KeyNotFoundException, a null Id
        /// throws ArgumentNullException, and a null trigger or TriggerEvent fails before the
        /// lookup.
        /// </summary>
        public static ITriggerText GetFromEvent(ITrigger trigger, Grouping grouping)
        {
            return TriggerTextProvider.EventIdTextMap[trigger.TriggerEvent.Id].Create(trigger, grouping);
        }

        /// <summary>
        /// Keyed by the trigger's Action value instead of the event id; an action with no entry in
        /// ActionIdTextMap throws KeyNotFoundException.
        /// </summary>
        public static ITriggerText GetFromAction(ITrigger trigger, Grouping grouping)
        {
            return TriggerTextProvider.ActionIdTextMap[trigger.Action].Create(trigger, grouping);
        }

        /// <summary>
        /// useIf chooses between each resource's plain text and its NoIf variant. Variable
        /// conditions are checked first, so the ShapeState and IsLightboxed branches apply only
        /// when UsingVariable is false. Any other combination reaches the final throw.
        /// </summary>
        public static string GetFromCondition(IConditionItem conditionItem, bool useIf)
        {
            if (conditionItem.UsingVariable)
            {
                // Contains uses the fixed between texts rather than a built key, so it never
                // reaches GetOperatorStringForCondition.
                if (conditionItem.Operator == Operators.Contains)
                {
                    if (!useIf)
                    {
                        return Design.Properties.Resources.VariableBetweenNoIf;
                    }
                    return Design.Properties.Resources.VariableBetween;
                }
                else
                {
                    // The key is built and looked up at run time. ResourceManager.GetString
                    // returns null when no resource has that name, so a combination with no
                    // matching resource yields null rather than an exception. Example: NotEquals,
                    // useIf true, a data type other than UserVariable gives Equals, an empty
                    // string and Variable, which is the key VariableEqualsVariable.
                    return Design.Properties.Resources.ResourceManager.GetString(
                        string.Format(
                            TriggerTextProvider.VariableResourceFormat,
                            GetOperatorStringForCondition(conditionItem.Operator),
                            useIf ? string.Empty : TriggerTextProvider.NoIf,
                            conditionItem.TriggerConditionDataType == TriggerConditionDataType.UserVariable
                                ? TriggerTextProvider.Value
                                : TriggerTextProvider.Variable));
                }
            }
            // Shape-state conditions read ShapeStateOperator, not Operator. Only Equals gets the
            // equals texts; every other value falls through to the not-equals texts.
            if (conditionItem.TriggerConditionDataType == TriggerConditionDataType.ShapeState)
            {
                if (conditionItem.ShapeStateOperator == Operators.Equals)
                {
                    if (!useIf)
                    {
                        return Design.Properties.Resources.ShapeStateEqualsNoIf;
                    }
                    return Design.Properties.Resources.ShapeStateEquals;
                }
                if (!useIf)
                {
                    return Design.Properties.Resources.ShapeStateNotEqualsNoIf;
                }
                return Design.Properties.Resources.ShapeStateNotEquals;
            }
            else if (conditionItem.TriggerConditionDataType == TriggerConditionDataType.IsLightboxed)
            {
                // Lightbox conditions ignore the operator and choose by the LightBoxed flag. True
                // gives the lightboxed texts and false gives the player-frame texts.
                if (conditionItem.LightBoxed)
                {
                    if (!useIf)
                    {
                        return Design.Properties.Resources.SlideIsLightboxedNoIf;
                    }
                    return Design.Properties.Resources.SlideIsLightboxed;
                }
                if (!useIf)
                {
                    return Design.Properties.Resources.SlideIsInPlayerFrameNoIf;
                }
                return Design.Properties.Resources.SlideIsInPlayerFrame;
            }
            // Reached for a non-variable condition whose data type is neither ShapeState nor
            // IsLightboxed.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gives the operator's enum name for the key template, except that NotEquals gets the name
        /// of Equals, so both operators resolve to the same resource key. Any other value returns
        /// its own name.
        /// </summary>
        private static string GetOperatorStringForCondition(Operators @operator)
        {
            if (@operator == Operators.NotEquals)
            {
                return Operators.Equals.ToString();
            }
            return @operator.ToString();
        }
    }
}
