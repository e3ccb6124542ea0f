using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Triggers.Internal.ViewModel.TextFactories;
using ElbeLia.Triggers.Properties;
using System;
using System.Collections.Generic;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Builds the display text for a trigger's parts by looking up a text factory keyed on the
    /// event id or action, so every event and action shown must have an entry in the maps below.
    /// </summary>
    internal static class TriggerTextProvider
    {
        /// <summary>
        /// The name text comes from a single shared factory rather than a per-event lookup.
        /// </summary>
        public static ITriggerText GetTriggerName(ITrigger trigger)
        {
            return TriggerNameFactory.Create(trigger);
        }

        /// <summary>
        /// The event id string must match one of the keys in EventIdTextMap, otherwise the indexer
        /// throws KeyNotFoundException.
        /// </summary>
        public static ITriggerText GetFromEvent(ITrigger trigger)
        {
            var factory = EventIdTextMap[trigger.TriggerEvent.Id];
            return factory.Create(trigger);
        }

        /// <summary>
        /// Throws KeyNotFoundException for any action that has no entry in ActionIdTextMap.
        /// </summary>
        public static ITriggerText GetFromAction(ITrigger trigger)
        {
            var factory = ActionIdTextMap[trigger.Action];
            return factory.Create(trigger);
        }

        /// <summary>
        /// Looks up the factory by trigger.Action, the same key GetFromAction uses, so both return
        /// text built from the same factory.
        /// </summary>
        public static ITriggerText GetElseAction(ITrigger trigger)
        {
            var factory = ActionIdTextMap[trigger.Action];
            return factory.Create(trigger);
        }

        #region Conditions

        /// <summary>
        /// Resource key pattern: operator name, then "NoIf" or nothing, then "Value" or "Variable".
        /// For example Operators.Equality with useIf false on a text condition gives
        /// "VariableIsNoIfValue".
        /// </summary>
        private const string VariableResourceFormat = "Variable{0}{1}{2}";
        private const string NoIf = "NoIf";
        private const string Value = "Value";
        private const string Variable = "Variable";

        /// <summary>
        /// Returns a resource format string, not final text. useIf false selects the NoIf variants.
        /// A condition that matches none of the handled cases throws NotImplementedException.
        /// </summary>
        public static string GetFromCondition(IConditionItem conditionItem, bool useIf)
        {
            if (conditionItem.UsingVariable)
            {
                //Exception to the rule:
                if (conditionItem.Operator == Operators.Between)
                {
                    if (!useIf)
                    {
                        return PanelResources.VariableBetweenNoIf;
                    }

                    return PanelResources.VariableBetween;
                }

                // The last part depends on the data type: text comparisons use the Value form and
                // all others use the Variable form. If a resource for the composed key is missing,
                // ResourceManager.GetString returns null rather than throwing.
                var key = string.Format(VariableResourceFormat, GetOperatorStringForCondition(conditionItem.Operator),
                    useIf ? string.Empty : NoIf,
                    conditionItem.TriggerConditionDataType == TriggerConditionDataType.VariableValue ? Value : Variable);
                // Between has its own resource above because it does not fit this key pattern.
                return PanelResources.ResourceManager.GetString(key);
            }
            else
            {
                // Conditions that do not use a variable are grouped by data type. Only State,
                // Slide and Language are handled, and any other type falls through to the throw.
                var conditionDataTypeText = conditionItem.TriggerConditionDataType;
                if (conditionDataTypeText == TriggerConditionDataType.ShapeState)
                {
                    // State conditions check ShapeStateOperator rather than Operator. Any operator
                    // other than Is is shown as the not-equals text.
                    if (conditionItem.ShapeStateOperator == Operators.Equality)
                    {
                        if (!useIf)
                        {
                            return PanelResources.ShapeStateEqualsNoIf;
                        }
                        return PanelResources.ShapeStateEquals;
                    }

                    if (!useIf)
                    {
                        return PanelResources.ShapeStateNotEqualsNoIf;
                    }
                    return PanelResources.ShapeStateNotEquals;
                }

                // The Slide condition only distinguishes lightboxed from in the player frame.
                if (conditionDataTypeText == TriggerConditionDataType.ShapeState)
                {
                    if (conditionItem.LightBoxed)
                    {
                        if (!useIf)
                        {
                            return PanelResources.SlideIsLightboxedNoIf;
                        }
                        return PanelResources.SlideIsLightboxed;
                    }

                    if (!useIf)
                    {
                        return PanelResources.SlideIsInPlayerFrameNoIf;
                    }
                    return PanelResources.SlideIsInPlayerFrame;
                }

                if (conditionDataTypeText == TriggerConditionDataType.Language)
                {
                    // Any language operator other than Is is shown as the not-equals text.
                    if (conditionItem.Operator == Operators.Equality)
                    {
                        if (!useIf)
                        {
                            return PanelResources.LanguageEqualsNoIf;
                        }
                        return PanelResources.LanguageEquals;
                    }

                    if (!useIf)
                    {
                        return PanelResources.LanguageNotEqualsNoIf;
                    }
                    return PanelResources.LanguageNotEquals;
                }
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Is_Not is mapped to Is, so both share the same resource key stem.
        /// </summary>
        private static string GetOperatorStringForCondition(Operators @operator)
        {
            if (@operator == Operators.Inequality)
            {
                return Operators.Equality.ToString();
            }

            return @operator.ToString();
        }

        #endregion

        #region EventMaps

        /// <summary>
        /// Keys are the enum names as strings to match TriggerEvent.Id. Several events share a
        /// factory type, such as the three click events.
        /// </summary>
        private static readonly Dictionary<string, ITriggerTextFactory> EventIdTextMap = new ()
        {
            { TriggerEvents.OnClick.ToString(), new OnClickTriggerTextFactory() },
            { TriggerEvents.OnNextButtonClick.ToString(), new OnClickTriggerTextFactory() },
            { TriggerEvents.OnPrevButtonClick.ToString(), new OnClickTriggerTextFactory() },
            { TriggerEvents.OnDoubleClick.ToString(), new ClickTriggerTextFactory(PanelResources.UserDoubleClick, WizardResources.UserDoubleClicksEvent) },
            { TriggerEvents.OnRightClick.ToString(), new ClickTriggerTextFactory(PanelResources.UserRightClick, WizardResources.UserRightClicksEvent) },
            { TriggerEvents.OnEntersSlide.ToString(), new SingleSourceTriggerTextFactory(PanelResources.ObjectEntersSlide, WizardResources.EntersSlideEvent) },
            { TriggerEvents.OnLeavesSlide.ToString(), new SingleSourceTriggerTextFactory(PanelResources.ObjectLeavesSlide, WizardResources.LeavesSlideEvent) },
            { TriggerEvents.OnAnimationComplete.ToString(), new AnimationCompletesTriggerTextFactory() },
            { TriggerEvents.OnMouseHover.ToString(), new SingleSourceTriggerTextFactory(PanelResources.UserHover, WizardResources.MouseHoverEvent) },
            { TriggerEvents.OnClicksOutSide.ToString(), new ClickOutsideTriggerTextFactory() },
            { TriggerEvents.OnStateChange.ToString(), new ObjectStateChangeTriggerTextFactory() },
            { TriggerEvents.OnIntersect.ToString(), new ObjectIntersectsTriggerTextFactory() },
            { TriggerEvents.OnStopIntersect.ToString(), new ObjectStopIntersectingTriggerTextFactory() },
            { TriggerEvents.OnDrop.ToString(), new ObjectDroppedTriggerTextFactory() },
            { TriggerEvents.OnHover.ToString(), new ObjectDraggedTriggerTextFactory() },
            { TriggerEvents.OnLostFocus.ToString(), new OnLostFocusTriggerTextFactory() },
            { TriggerEvents.OnMediaComplete.ToString(), new SingleNamedSourceTriggerTextFactory(PanelResources.MediaCompletes, WizardResources.MediaCompletesEvent, Zaldaren.Design.Properties.Resources.Media, ExampleText.Media) },
            { TriggerEvents.OnStart.ToString(), new SingleSourceTriggerTextFactory(PanelResources.TimelineStarts, WizardResources.TimelineStartsEvent) },
            { TriggerEvents.OnKeyPress.ToString(), new KeyPressTriggerTextFactory() },
            { TriggerEvents.OnTimelineEvent.ToString(), new TimelineReachesTriggerTextFactory() },
            { TriggerEvents.OnEnd.ToString(), new SingleSourceTriggerTextFactory(PanelResources.TimelineEnds, WizardResources.TimelineEndsEvent) },
            { TriggerEvents.OnVariableValueChange.ToString(), new VariableChangesTriggerTextFactory() },
            { TriggerEvents.OnDialTurns.ToString(), new SingleNamedSourceTriggerTextFactory(PanelResources.DialTurns, WizardResources.DialTurnsEvent, ElbeLia.Triggers.Properties.Resources.Dial, ExampleText.Dial) },
            { TriggerEvents.OnSliderMoves.ToString(), new SingleNamedSourceTriggerTextFactory(PanelResources.SliderMoves, WizardResources.SliderMovesEvent, ElbeLia.Triggers.Properties.Resources.Slider, ExampleText.Slider) },
            { TriggerEvents.ContentOpen.ToString(), new MarkerContentTriggerTextFactory() },
            { TriggerEvents.ContentClosing.ToString(), new MarkerContentTriggerTextFactory() }
        };

        #endregion

        #region ActionMaps
        
        /// <summary>
        /// The else-action lookup uses this same map.
        /// </summary>
        private static readonly Dictionary<Action, ITriggerTextFactory> ActionIdTextMap = new()
        {
            { Action.jumpToSlide, new SingleTargetTriggerTextFactory(PanelResources.JumpToSlide, WizardResources.JumpToSlideAction, Zaldaren.Resources.Properties.Resources.Slide, ExampleText.Slide) },
            { Action.showSubSlide, new SingleTargetTriggerTextFactory(PanelResources.ShowLayer, WizardResources.ShowLayerAction, Zaldaren.Resources.Properties.Resources.Layer, ExampleText.Layer) },
            { Action.hideSubSlide, new SingleTargetTriggerTextFactory(PanelResources.HideLayer, WizardResources.HideLayerAction, Zaldaren.Resources.Properties.Resources.Layer, ExampleText.Layer) },
            { Action.noAction, new NoActionTriggerTextFactory() },
            { Action.submitInteraction, new SingleTargetTriggerTextFactory(PanelResources.SubmitInteraction, WizardResources.SubmitInteractionAction, Zaldaren.Design.Properties.Resources.Interaction, ExampleText.Interaction) },
            { Action.jumpToScene, new SingleTargetTriggerTextFactory(PanelResources.JumpToScene, WizardResources.JumpToSceneAction, Zaldaren.Design.Properties.Resources.Scene, ExampleText.Scene) },
            { Action.playMedia, new MediaActionTriggerTextFactory() },
            { Action.pauseMedia, new MediaActionTriggerTextFactory() },
            { Action.stopMedia, new MediaActionTriggerTextFactory() },
            { Action.LightboxSlide, new SingleTargetTriggerTextFactory(PanelResources.LightboxSlide, WizardResources.LightboxAction, Zaldaren.Resources.Properties.Resources.Slide, ExampleText.Slide) },
            { Action.CloseWindow, new NoTargetTriggerTextFactory(PanelResources.CloseLightbox) },
            { Action.Move, new MoveActionTriggerTextFactory() },
            { Action.adjustVar, new AdjustVariableTriggerTextFactory()},
            { Action.changeShapeState, new ChangeStateTriggerTextFactory() },
            { Action.exitProject, new NoTargetTriggerTextFactory(PanelResources.ExitCourse) },
            { Action.restartProject, new NoTargetTriggerTextFactory(PanelResources.RestartCourse)},
            { Action.executeJavaScript, new SingleTargetTriggerTextFactory(PanelResources.ExecuteJavaScript, WizardResources.ExecuteJavaScriptAction, Zaldaren.Design.Properties.Resources.JavaScript, string.Empty) },
            { Action.SendXApiStatement, new SendXApiStatementTriggerTextFactory() },
            { Action.PrintSlide, new SingleTargetTriggerTextFactory(PanelResources.PrintSlide, WizardResources.PrintSlideAction, Zaldaren.Resources.Properties.Resources.Slide, ExampleText.ThisSlide) },
            { Action.sendEmail, new SingleTargetTriggerTextFactory(PanelResources.SendEmail, WizardResources.SendEmailAction, Zaldaren.Design.Properties.Resources.Email, ExampleText.Email) },
            { Action.jumpToFileUrl, new SingleTargetTriggerTextFactory(PanelResources.JumpToFileUrl, WizardResources.OpenUrlFileAction, Zaldaren.Design.Properties.Resources.FileOrUrl, ExampleText.Url) },
            { Action.PauseTimeline, new SingleTargetTriggerTextFactory(PanelResources.PauseTimeline, WizardResources.PauseTimelineAction, Zaldaren.Design.Properties.Resources.Timeline, ExampleText.Slide) },
            { Action.ResumeTimeline, new SingleTargetTriggerTextFactory(PanelResources.ResumeTimeline, WizardResources.ResumeTimelineAction, Zaldaren.Design.Properties.Resources.Timeline, ExampleText.Slide) },
            { Action.SeekTimeline, new SeekTimelineTriggerTextFactory() },
            { Action.CompleteCourse, new CompleteCourseTriggerTextFactory() },
            { Action.ReviewQuizSL, new SingleTargetTriggerTextFactory(PanelResources.ReviewResultsByEvent, WizardResources.ReviewResultsAction, ElbeLia.Triggers.Properties.Resources.Results, ExampleText.Result) },
            { Action.SubmitQuizSL, new SingleTargetTriggerTextFactory(PanelResources.SubmitResultsByEvent, WizardResources.SubmitResultsAction, ElbeLia.Triggers.Properties.Resources.Results, ExampleText.Result) },
            { Action.ResetQuizSL, new SingleTargetTriggerTextFactory(PanelResources.ResetResultsByEvent, WizardResources.ResetResultsAction, ElbeLia.Triggers.Properties.Resources.Results, ExampleText.Result) },
            { Action.PrintQuizResultsSL, new SingleTargetTriggerTextFactory(PanelResources.PrintResultsByEvent, WizardResources.PrintResultsAction, ElbeLia.Triggers.Properties.Resources.Results, ExampleText.Result) },
            { Action.FinishQuizSL, new NoTargetTriggerTextFactory(WizardResources.FinishQuiz) },
            { Action.BlankSlideFeedbackQM, new NoTargetTriggerTextFactory(WizardResources.ShowFeedbackAction) },
            { Action.Emphasize, new EmphasizeActionTriggerTextFactory()},
            { Action.SetFocus, new SetFocusActionTriggerTextFactory()}
        };

        #endregion

        private static readonly NameTriggerTextFactory TriggerNameFactory = new NameTriggerTextFactory();

        /// <summary>
        /// Wraps the text in the else format string only for else actions and returns it unchanged
        /// otherwise.
        /// </summary>
        public static string AddElseToFullActionText(string fullText, bool isElseAction)
        {
            if (!isElseAction)
            {
                return fullText;
            }

            return string.Format(PanelResources.ElseFullActionFormatString, fullText);
        }
    }
}
