using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Browser;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Actions.Navigation;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Timeline;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse.Drag;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.Player;
using Autofac;
using Zaldaren.Configuration;

namespace Zaldaren.Design.Triggers;

/// <summary>
/// Each trigger turned into the player's events and actions: the event its OnStringEvent names on
/// the owner, and the actions its Action names, run under its conditions.
/// </summary>
public static partial class TriggerPublish
{
    /// <summary>
    /// Publishes the triggers into the owner's events (filtered for scrubbing and MP4 output).
    /// </summary>
    public static void PublishTriggers(IPlayerService service, List<bwEvent> events, bwObject bwObject, IReadOnlyList<ITriggerBase> triggers, object context, object variablesStorageContext = null)
    {
        if (triggers == null || events == null)
        {
            return;
        }

        TriggerPublishFilter.FilterTriggers(service, ref triggers);
        foreach (var trigger in triggers)
        {
            if (trigger?.Data == null || !trigger.Data.Enabled)
            {
                continue;
            }

            var evt = CreateEvent(events, bwObject, trigger);
            if (evt != null)
            {
                PublishActions(evt, service, bwObject, trigger, context, "_current", false, false, null, variablesStorageContext);
            }
        }
    }

    /// <summary>
    /// The event of the owner that fires the trigger; events without arguments are shared by all
    /// triggers of that event, timed, key and variable events get one of their own.
    /// </summary>
    private static bwEvent CreateEvent(List<bwEvent> events, bwObject bwObject, ITriggerBase trigger)
    {
        var data = trigger.Data;
        switch (data.OnStringEvent)
        {
            case TriggerEvents.OnClick:
                return FindEventOfType(events, typeof(bwEvtRelease), true);
            case TriggerEvents.OnDoubleClick:
                return FindEventOfType(events, typeof(bwEvtDoubleClick), true);
            case TriggerEvents.OnRightClick:
                return FindEventOfType(events, typeof(bwEvtRightRelease), true);
            case TriggerEvents.OnHover:
            case TriggerEvents.OnMouseHover:
                return FindEventOfType(events, data.HoverObjectGuids?.Count > 0 ? typeof(bwEvtDragOver) : typeof(bwEvtRollover), true);
            case TriggerEvents.OnDrop:
                return FindEventOfType(events, typeof(bwEvtDragEnd), true);
            case TriggerEvents.OnLostFocus:
                return FindEventOfType(events, typeof(bwEvtLoseFocus), true);
            case TriggerEvents.OnNextButtonClick:
                return FindEventOfType(events, typeof(bwEvtNextSlide), true);
            case TriggerEvents.OnPrevButtonClick:
                return FindEventOfType(events, typeof(bwEvtPrevSlide), true);
            case TriggerEvents.OnEnd:
                return FindEventOfType(events, typeof(bwEvtTimelineComplete), true);
            case TriggerEvents.OnMediaComplete:
                return FindEventOfType(events, typeof(bwEvtMediaComplete), true);
            case TriggerEvents.OnAnimationComplete:
                return FindEventOfType(events, typeof(bwEvtAnimationComplete), true);
            case TriggerEvents.OnClicksOutSide:
                return FindEventOfType(events, typeof(bwEvtClickOutside), true);
            case TriggerEvents.OnIntersect:
                return FindEventOfType(events, typeof(bwEvtCollisionStart), true);
            case TriggerEvents.OnStopIntersect:
                return FindEventOfType(events, typeof(bwEvtCollisionEnd), true);
            case TriggerEvents.OnStart:
                return AddEvent(events, new bwEvtTimeline(0));
            case TriggerEvents.OnTimelineEvent:
                return AddEvent(events, new bwEvtTimeline((int)data.Time.TotalMilliseconds));
            case TriggerEvents.OnKeyPress:
                return AddEvent(events, new bwEvtKeyPressed((int)(data.OnKeyPressData & System.Windows.Forms.Keys.KeyCode),
                    data.OnKeyPressData.HasFlag(System.Windows.Forms.Keys.Shift),
                    data.OnKeyPressData.HasFlag(System.Windows.Forms.Keys.Control),
                    data.OnKeyPressData.HasFlag(System.Windows.Forms.Keys.Alt)));
            case TriggerEvents.OnVariableValueChange:
                var name = trigger.Variables?.GetVariableByGuid(data.VariableChangeGuid)?.Name;
                return name == null ? null : (bwEvent)FindVarChangedEvent(events, name) ?? AddEvent(events, new bwEvtVariableChange(name));
            case TriggerEvents.OnStateChange:
                return (bwEvent)FindPropertyChangeEvent(events, "_state") ?? AddEvent(events, new bwEvtPropertyChange("_this", "_state"));
            default:
                return null;
        }
    }

    private static bwEvent AddEvent(List<bwEvent> events, bwEvent evt)
    {
        events.Add(evt);
        return evt;
    }

    /// <summary>
    /// Adds the trigger's actions to the event, run under its conditions; the else trigger's
    /// actions run when they don't hold.
    /// </summary>
    public static void PublishActions(IActionList bwEvent, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context, string targetWindow, bool skipConditions, bool skipElse, List<bwAction> elseActions, object variablesStorageContext)
    {
        if (ProjectFromTrigger(trigger)?.PublishCustomActions(bwEvent, service, bwObject, trigger, context) == true)
        {
            return;
        }

        if (trigger.Data.Action == Action.Emphasize)
        {
            EmphasisAnimation.EmphasisAnimationPublisher.PublishEmphasizeAction(service, bwEvent, bwObject, trigger, context, false);
            return;
        }

        var actions = new List<bwAction>();
        var publisher = ContainerFactoryBase.Container?.ResolveOptionalKeyed<IActionPublisher>(trigger.Data.Action);
        if (publisher != null)
        {
            var list = new bwActionList();
            publisher.CreateAction(list, service, trigger, bwObject, context);
            actions.AddRange(list.Actions);
        }
        else
        {
            var action = CreateAction(service, bwObject, trigger, context, targetWindow);
            if (action != null)
            {
                actions.Add(action);
            }
        }

        if (!skipElse && elseActions == null && trigger.Data.ElseTrigger != null)
        {
            var elseAction = CreateAction(service, bwObject, trigger.Data.ElseTrigger, context, targetWindow);
            elseActions = elseAction == null ? null : new List<bwAction> { elseAction };
        }

        if (skipConditions)
        {
            actions.ForEach(bwEvent.AddUserAction);
        }
        else
        {
            TriggerConditionsPublish.Publish(service, actions, elseActions ?? new List<bwAction>(), bwObject, bwEvent, trigger, context);
        }
    }

    /// <summary>
    /// The player action for the trigger's Action, its targets written from the owner.
    /// </summary>
    private static bwAction CreateAction(IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context, string targetWindow)
    {
        var data = trigger.Data;
        string Key(Guid guid) => KeyOf(bwObject, trigger, context, FindShape(trigger, guid));
        switch (data.Action)
        {
            case Action.changeShapeState:
                return new bwActSetObjectState(Key(data.SetShapeStateGuid), data.SetShapeStateName);
            case Action.showSubSlide:
                return new bwActShowSlideLayer(0, 0, 0, KeyOf(bwObject, trigger, context, FindSubSlide(trigger, data.ShowSubSlideGuid)));
            case Action.hideSubSlide:
                return new bwActHideSlideLayer(0, 0, data.HideSubSlideGuid == Guid.Empty ? "_this" : KeyOf(bwObject, trigger, context, FindSubSlide(trigger, data.HideSubSlideGuid)));
            case Action.jumpToSlide:
                return new bwActGotoAndPlay(KeyOf(bwObject, trigger, context, FindSlideFromGuid(trigger, data.JumpToSlideGuid)), eValueType.str, targetWindow);
            case Action.jumpToScene:
                return new bwActGotoAndPlay(KeyOf(bwObject, trigger, context, FindSlideFromGuid(trigger, data.JumpToSceneGuid)), eValueType.str, targetWindow);
            case Action.LightboxSlide:
                // The lightbox windows the project writes: with or without the player's controls.
                return new bwActGotoAndPlay(KeyOf(bwObject, trigger, context, FindSlideFromGuid(trigger, data.LightBoxSlideGuid)), eValueType.str,
                    data.LightBoxShowNavigation ? "LightboxControlsWnd" : "LightboxWnd");
            case Action.CloseWindow:
                return new bwActCloseWindow();
            case Action.SetFocus:
                return new bwActSetFocus(Key(data.SetFocusShapeGuid));
            case Action.playMedia:
                return new bwActMediaPlay(Key(data.PlayVideoGuid != Guid.Empty ? data.PlayVideoGuid : data.PlaySoundGuid));
            case Action.pauseMedia:
                return new bwActMediaPause(Key(data.PauseVideoGuid != Guid.Empty ? data.PauseVideoGuid : data.PauseSoundGuid));
            case Action.restartProject:
                return new bwActResetPlayer();
            case Action.exitProject:
                return new bwActClosePlayer();
            case Action.CompleteCourse:
                return new bwActCompleteCourse();
            case Action.adjustVar:
                return CreateAdjustVarAction(service, bwObject, trigger);
            case Action.PauseTimeline:
                return new bwActPauseTimeline(data.PauseTimelineGuid == Guid.Empty ? "_this" : Key(data.PauseTimelineGuid));
            case Action.ResumeTimeline:
                return new bwActPlayTimeline(data.ResumeTimelineGuid == Guid.Empty ? "_this" : Key(data.ResumeTimelineGuid));
            case Action.jumpToFileUrl:
                return new bwActOpenUrl(data.Open, "_blank");
            case Action.sendEmail:
                return new bwActEmailTo(data.Email);
            case Action.executeJavaScript:
                if (string.IsNullOrEmpty(data.JavaScript))
                {
                    return null;
                }

                // The script is written once under its own key; the action runs it by that key.
                var key = CommonUtils.GetUniqueKey(Guid.NewGuid());
                service.AddJavaScript(key, data.JavaScript, JavaScriptType.Triggers);
                return new bwActExeJavaScript(key);
            case Action.PrintSlide:
                return new bwActPrintSlide("_this");
            default:
                return null;
        }
    }

    private static string KeyOf(bwObject bwObject, ITriggerBase trigger, object context, object target)
    {
        return target is ICollectionItem item ? GetRelativeKey(bwObject, trigger, context, item) : null;
    }

    private static ISubSlide FindSubSlide(ITriggerBase trigger, Guid guid)
    {
        return FindSlideFromTrigger(trigger)?.SubSlides?.FirstOrDefault(layer => layer.Guid == guid);
    }

    /// <summary>
    /// The variable change the trigger names: assign, add, subtract, multiply, divide or toggle.
    /// </summary>
    private static bwAction CreateAdjustVarAction(IPlayerService service, bwObject bwObject, ITriggerBase trigger)
    {
        var data = trigger.Data;
        var variable = trigger.Variables?.GetVariableByGuid(data.VariableGuid);
        if (variable == null)
        {
            return null;
        }

        var op = data.VariableOperator switch
        {
            Operators.Addition => eVarOperator.add,
            Operators.Subtraction => eVarOperator.subtract,
            Operators.Multiplication => eVarOperator.multiply,
            Operators.Division => eVarOperator.divide,
            Operators.NOTAssignment => eVarOperator.toggle,
            _ => eVarOperator.assign,
        };
        var path = FindVariablePath(variable.Name, service, bwObject);
        if (data.UseVariable1)
        {
            var other = trigger.Variables.GetVariableByGuid(data.Variable1Guid);
            return new bwActAdjustVar(path, op, eValueType.var, other == null ? null : FindVariablePath(other.Name, service, bwObject));
        }

        return new bwActAdjustVar(path, op, variable.VariableDataType == VariableDataType.String ? eValueType.str : eValueType.num, data.VariableValue1);
    }

    /// <summary>
    /// The player path of the variable: the object's own variable of that name, else the player's.
    /// </summary>
    public static string FindVariablePath(string name, IPlayerService service, bwObject stageObj)
    {
        return stageObj?.FindVariable(name) != null ? stageObj.Id + "." + name : "_player." + name;
    }

    /// <summary>
    /// Each click (release) of the object adds the amount to its own numeric variable.
    /// </summary>
    public static void AdjustNumericVariable(bwObject stageObj, string name, int amount)
    {
        FindEventOfType(stageObj.Events ??= new List<bwEvent>(), typeof(bwEvtRelease), true)
            .AddAction(new bwActAdjustVar(name, eVarOperator.add, eValueType.num, amount.ToString()));
    }

    /// <summary>
    /// A click on the object resumes the slide's timeline that its end paused.
    /// </summary>
    public static void PauseShapeClicked(bwObject stageObj, bwObject slide)
    {
        FindEventOfType(stageObj.Events ??= new List<bwEvent>(), typeof(bwEvtRelease), true)
            .AddAction(new bwActPlayTimeline(stageObj.GetRelativeId(slide)));
    }

    /// <summary>
    /// The drop settings of the shape written onto the object's drag and drop properties.
    /// </summary>
    public static bwDragDropProperties SetDragDropProperties(bwObject stageObj, bwDragDropProperties prop, IShape shape, IDragDropProperties shapeProps)
    {
        if (prop == null || shapeProps == null)
        {
            return prop;
        }

        prop.DropType = !shapeProps.Snap ? eDropType.free : shapeProps.SnapLocation switch
        {
            DragDropSnapLocation.Tile => eDropType.tile,
            DragDropSnapLocation.StackRandom => eDropType.stackrandom,
            DragDropSnapLocation.StackOffset => eDropType.stackoffset,
            DragDropSnapLocation.SnapToCenter => eDropType.snap,
            _ => eDropType.free,
        };
        prop.DropOffsetX = shapeProps.Margin;
        prop.DropOffsetY = shapeProps.Margin;
        prop.SnapX = shapeProps.SnapX;
        prop.SnapY = shapeProps.SnapY;
        prop.DragReturn = shapeProps.DragReturn;
        return prop;
    }

    /// <summary>
    /// Hides the layer at the event (its timeline's end).
    /// </summary>
    public static void CreateHideSlideLayerAction(IActionList evt, IPlayerService service, bwObject layer, ITriggerBase trigger, ISubSlide subSlide, bwObject slide)
    {
        PublishConditions(new bwActHideSlideLayer(0, 0, "_this"), service, layer, evt, trigger, subSlide);
    }

    public static void CreateExitProjectAction(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context)
    {
        PublishConditions(new bwActClosePlayer(), service, bwObject, actions, trigger, context);
    }

    public static void CreateCompleteCourseAction(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, object context)
    {
        PublishConditions(new bwActCompleteCourse(), service, bwObject, actions, trigger, context);
    }

    /// <summary>
    /// Shows the layer of this Guid (added as is: the caller's if/then holds the conditions).
    /// </summary>
    public static void CreateShowSlideLayerAction(IActionList actions, IPlayerService service, bwObject bwObject, ITriggerBase trigger, Guid layerGuid, object context)
    {
        actions.AddAction(new bwActShowSlideLayer(0, 0, 0, KeyOf(bwObject, trigger, context, FindSubSlide(trigger, layerGuid))));
    }

    public static void CreateJumpToNextSlideAction(IPlayerService service, IActionList actions, bwObject bwObject, ITriggerBase trigger, object context, string targetWindow)
    {
        actions.AddAction(new bwActTriggerNextSlide());
    }

    /// <summary>
    /// Jumps to the slide of this Guid, in the project of the trigger or of the context's slide.
    /// </summary>
    public static void CreateJumpToSlideAction(IPlayerService service, IActionList actions, bwObject bwObject, ITriggerBase trigger, Guid slideGuid, object context, string targetWindow)
    {
        var project = ProjectFromTrigger(trigger) ?? (context as ISlideBase)?.Project;
        var slide = project?.GetSlide(slideGuid);
        var key = slide == null ? null : trigger != null ? KeyOf(bwObject, trigger, context, slide) : (context as ITrigger)?.GetRelativeKey(slide, context);
        if (key != null)
        {
            actions.AddAction(new bwActGotoAndPlay(key, eValueType.str, targetWindow));
        }
    }

    /// <summary>
    /// The slide that follows this one: its own next setting (a scene's Guid stands for the
    /// scene's first slide), else the next slide of its scene; Guid.Empty on the last.
    /// </summary>
    public static Guid FindNextSlideGuid(ISlide slide, IPlayerService service)
    {
        if (slide == null)
        {
            return Guid.Empty;
        }

        if (slide.NextGuid != Guid.Empty)
        {
            var scene = slide.Project?.GetScene(slide.NextGuid);
            return scene?.Primary?.Guid ?? slide.NextGuid;
        }

        var slides = slide.Scene?.GetSlides();
        var index = slides == null ? -1 : Array.IndexOf(slides, slide);
        return index >= 0 && index + 1 < slides.Length ? slides[index + 1].Guid : Guid.Empty;
    }
}
