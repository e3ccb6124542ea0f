/*
 * Publishes a shape to the player: it wires up triggers owned by other objects that point at this
 * shape, works out stacking depth and effective start and end times, and adds show and hide
 * timeline actions, entrance and exit animations and motion paths to the shape's stage object. The
 * publish step calls these methods with a shared `bwStageObject`, an `IPlayerService` and a
 * timeline. Timing comes from `ShapeTimingCalculator`. When languages are combined into one
 * folder, each language gets its own variant timing. `AddPlayerEventsCore` stores the exit
 * duration in `cachedExitDuration`, and `ExitDuration` reads it back, so that property is only
 * meaningful after publishing has run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Zaldaren.Animations;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Design.Animations;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.ProjectVisitor;
using Zaldaren.Timeline.Model;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Serilog;

namespace Zaldaren.Design;

public abstract partial class Shape : TimeCollectionItem
{
    #region Publish

    /// <summary>
    /// Adds player-side wiring for triggers that live on other objects but name this shape as a
    /// drop target, a hover target or a state-change source. The events it creates or reuses go
    /// into the caller's `events` list, so it only finds and dedupes events that are already in
    /// that list.
    /// </summary>
    private void PublishExtendedTriggers(bwStageObject stageobj, IPlayerService service, object context, List<bwEvent> events)
    {
        // The cache returns the triggers that refer to this shape for this stage object; an empty
        // list means there is nothing to publish.
        var triggers = ShapePublishCache.GetReferenceList(stageobj, this);
        if (triggers.Count > 0)
        {
            // Shapes that are part of a state are skipped entirely, so only top-level shapes get
            // drag-drop ids or state-change subscriptions.
            if (!IsPartOfState)
            {
                foreach (var trigger in triggers)
                {
                    // OnDrop: this shape is a drop target only when its own Guid appears in the
                    // trigger's `DropObjectGuids`.
                    if (string.Compare(trigger.Data.OnStringEvent, "OnDrop", StringComparison.Ordinal) == 0)
                    {
                        var guid = Guid;
                        if (trigger.Data.DropObjectGuids.IndexOf(guid) != -1)
                        {
                            bwDragDropProperties prop = null;
                            // The drag-drop properties are created lazily, so several triggers on
                            // the same stage object share and add to one instance.
                            if (stageobj.DragDropProperties == null)
                            {
                                stageobj.DragDropProperties = new bwDragDropProperties();
                            }
                            var dragDropProps = prop = stageobj.DragDropProperties;
                            dragDropProps.DropEnabled = true;
                            dragDropProps.DragOverEnabled = true;
                            dragDropProps.MultiDrop = true;
                            // The shape's own drag-drop settings are passed only when it has them;
                            // otherwise null is passed to `SetDragDropProperties`.
                            var shapeProps = HasDragDropProperties ? DragDropProperties : null;
                            TriggerPublish.SetDragDropProperties(stageobj, prop, this, shapeProps);
                            // The accepted drop id defaults to the shared group "_group1". If the
                            // trigger's owner is a shape with no drag-drop properties, or with
                            // `DragReturn` set, the owner's `UniqueKey` is used instead, so only
                            // that owner is accepted here.
                            var key = "_group1";
                            if (trigger.ITrigger is IShape iShape)
                            {
                                if (!iShape.HasDragDropProperties || iShape.DragDropProperties.DragReturn)
                                {
                                    key = iShape.UniqueKey;
                                }
                            }
                            prop.AddDragDropId(key);
                            // Drag-over always uses the shared group id, whichever drop id was
                            // chosen above.
                            prop.AddDragOverId("_group1");
                        }
                    }
                    else if (string.Compare(trigger.Data.OnStringEvent, "OnHover", StringComparison.Ordinal) == 0)
                    {
                        var guid = Guid;
                        if (trigger.Data.HoverObjectGuids.IndexOf(guid) != -1)
                        {
                            bwDragDropProperties prop = null;
                            if (stageobj.DragDropProperties == null)
                            {
                                stageobj.DragDropProperties = new bwDragDropProperties();
                            }
                            var dragDropProps = prop = stageobj.DragDropProperties;
                            dragDropProps.DropEnabled = dragDropProps.DropEnabled ? true : false;
                            dragDropProps.DragOverEnabled = true;
                            var shapeProps = HasDragDropProperties ? DragDropProperties : null;
                            TriggerPublish.SetDragDropProperties(stageobj, prop, this, shapeProps);
                            // `GroupId` is read once and reused for both ids below. A null or
                            // empty group falls back to "_group1"; for example, a group of
                            // "pieces" gives "pieces" as both the default drop id and the
                            // drag-over id.
                            var groupIdChached = GroupId;
                            var groupId = string.IsNullOrEmpty(groupIdChached) ? "_group1" : groupIdChached;
                            var key = groupId;
                            if (trigger.ITrigger is IShape iShape)
                            {
                                if (!iShape.HasDragDropProperties || iShape.DragDropProperties.DragReturn)
                                {
                                    // Here the owner-specific key comes from
                                    // `CommonUtils.GetUniqueKey` on the owner's Guid, not from
                                    // `IShape.UniqueKey` as in the OnDrop branch.
                                    key = CommonUtils.GetUniqueKey(trigger.ITrigger.Guid);
                                }
                            }
                            prop.AddDragDropId(key);
                            var dragOverGroupId = string.IsNullOrEmpty(groupIdChached) ? "_group1" : groupIdChached;
                            prop.AddDragOverId(dragOverGroupId);
                        }
                    }
                    else if (string.Compare(trigger.Data.OnStringEvent, "OnStateChange", StringComparison.Ordinal) == 0)
                    {
                        // OnStateChange: this shape is wired only when it is one of the trigger's
                        // state objects and is not the shape whose state the trigger itself sets.
                        if (trigger.Data.SetShapeStateGuid != Guid && trigger.Data.StatesObjectsGuids.Contains(Guid))
                        {
                            bwEvent ev = null;
                            if (trigger.ITrigger is ICollectionItem iTrigger)
                            {
                                // The action group name combines the owner's relative key path
                                // with "ownerKey_triggerKey". For example, owner key "A" and
                                // trigger key "B" give a last segment of "A_B". Every event added
                                // below runs that group.
                                var actionGroupName = PlayerUtils.BuildPath(GetRelativeKey(iTrigger, context), CommonUtils.GetUniqueKey(trigger.ITrigger.Guid) + "_" + CommonUtils.GetUniqueKey(trigger.Guid));
                                // Hidden states, and owners that are shapes with at most one
                                // state, are watched through property changes on each referenced
                                // shape rather than through a state variable.
                                if (string.CompareOrdinal(trigger.Data.StateName, "Hidden") == 0 || trigger.ITrigger is IShape { States.Count: <= 1 })
                                {
                                    foreach (var refguid in trigger.Data.StatesObjectsGuids)
                                    {
                                        // Guids that `FindShape` cannot resolve are skipped
                                        // silently.
                                        if (TriggerPublish.FindShape(trigger, refguid) is { } triggerShape)
                                        {
                                            // A referenced shape with states, when the state is
                                            // not "Hidden", is watched through its "ObjectState"
                                            // property. Otherwise its "OnStage" property is
                                            // watched. The lookup reuses an existing event with
                                            // that property name from `events` before creating a
                                            // new one.
                                            if (triggerShape.States.Count >= 1 && string.CompareOrdinal(trigger.Data.StateName, "Hidden") != 0)
                                            {
                                                ev = TriggerPublish.FindPropertyChangeEvent(events, "ObjectState");
                                                if (ev == null)
                                                {
                                                    ev = new bwEvtPropertyChange(triggerShape.GetRelativeKey(triggerShape, context), "ObjectState");
                                                    events.Add(ev);
                                                }
                                            }
                                            else
                                            {
                                                ev = TriggerPublish.FindPropertyChangeEvent(events, "OnStage");
                                                if (ev == null)
                                                {
                                                    ev = new bwEvtPropertyChange(triggerShape.GetRelativeKey(triggerShape, context), "OnStage");
                                                    events.Add(ev);
                                                }
                                            }
                                            if (ev != null)
                                            {
                                                AddExeActionGroup(ev, actionGroupName);
                                            }
                                        }
                                    }
                                }
                                else if (trigger.ITrigger is not IShape { InternalHidden: true })
                                {
                                    // The state name is mapped to a player variable by
                                    // `GetStateVarChangeName`. For example, "Hover" maps to
                                    // "_hover", and "Normal" maps to "_stateName".
                                    var varName = GetStateVarChangeName(trigger.Data.StateName);
                                    // A change of the state variable triggers the group when this
                                    // shape has states, or when the state is "Visited". The
                                    // "Normal" state always takes the else branch.
                                    if ((HasStates || string.CompareOrdinal(trigger.Data.StateName, "Visited") == 0)
                                        && string.CompareOrdinal(trigger.Data.StateName, "Normal") != 0)
                                    {
                                        ev = TriggerPublish.FindVarChangedEvent(events, varName);
                                        if (ev == null)
                                        {
                                            ev = new bwEvtVariableChange(varName);
                                            events.Add(ev);
                                        }
                                    }
                                    else
                                    {
                                        // In the else branch, the group runs both when the shape
                                        // comes on stage and when the state variable changes. The
                                        // OnStage event is always added as a new event, while the
                                        // variable event is reused if one already exists.
                                        ev = new bwEvtPropertyChange("_this", "OnStage");
                                        events.Add(ev);
                                        var ev2 = TriggerPublish.FindVarChangedEvent(events, varName);
                                        if (ev2 == null)
                                        {
                                            ev2 = new bwEvtVariableChange(varName);
                                            events.Add(ev2);
                                        }
                                        AddExeActionGroup(ev2, actionGroupName);
                                    }
                                    if (ev != null)
                                    {
                                        AddExeActionGroup(ev, actionGroupName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Attaches an execute-action-group action to the event only if an action for the same group
    /// name is not already there, so repeated triggers never run a group twice from one event.
    /// </summary>
    private void AddExeActionGroup(bwEvent bwevent, string actionGroupName)
    {
        var groupAct = TriggerPublish.FindExeAction(bwevent.Actions, actionGroupName);
        if (groupAct == null)
        {
            groupAct = new bwActExeActionGroup(actionGroupName);
            bwevent.AddUserAction(groupAct);
        }
    }

    /// <summary>
    /// Maps a state name to the player variable that holds it, ignoring case. Eight known
    /// interactive states have their own variables. "Normal", "Hidden" and "Review" map to
    /// "_stateName", and any other name maps to "_state". A null name matches none of the
    /// comparisons, so it ends up as "_state".
    /// </summary>
    public static string GetStateVarChangeName(string StateName)
    {
        var varName = "_stateName";
        if (string.Compare(StateName, "Hover", StringComparison.OrdinalIgnoreCase) == 0)
        {
            varName = "_hover";
        }
        else
        {
            if (string.Compare(StateName, "Down", StringComparison.OrdinalIgnoreCase) == 0)
            {
                varName = "_down";
            }
            else
            {
                if (string.Compare(StateName, "Visited", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    varName = "_visited";
                }
                else
                {
                    if (string.Compare(StateName, "Disabled", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        varName = "_disabled";
                    }
                    else
                    {
                        if (string.Compare(StateName, "Selected", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            varName = "_checked";
                        }
                        else
                        {
                            if (string.Compare(StateName, "Drag Over", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                varName = "_dragover";
                            }
                            else
                            {
                                if (string.Compare(StateName, "Drop Correct", StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    varName = "_dropcorrect";
                                }
                                else
                                {
                                    if (string.Compare(StateName, "Drop Incorrect", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        varName = "_dropincorrect";
                                    }
                                    else
                                    {
                                        if (string.Compare(StateName, "Normal", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(StateName, "Hidden", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(StateName, "Review", StringComparison.OrdinalIgnoreCase) != 0)
                                        {
                                            varName = "_state";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return varName;
    }

    /// <summary>
    /// Computes the stacking depth on the player stage. Shapes that sit directly inside a state are
    /// placed relative to their owning shape's depth; everything else is placed by layer on its
    /// slide.
    /// </summary>
    public int GetDepth()
    {
        // Only a parentless shape whose slide is a shape state uses the state branch. The
        // recursion through `state.Shape.GetDepth()` ends at an ordinary slide.
        if (Slide is IShapeState state && Parent == null)
        {
            var parentDepth = state.Shape.GetDepth();
            var shapeIndex = Index;
            var defaults = state.DefaultShape;
            // The index is made relative to the state's default shape unless this shape is that
            // default. For example, Index 5 with a default at Index 2 gives 3, and Index 1 with a
            // default at Index 2 gives -1.
            if(defaults != null && !ReferenceEquals(defaults, this))
            {
                shapeIndex = Index - defaults.Index;
            }
            // A negative relative index marks a shape that sits before the default shape; its
            // state slot is taken from the negative column of the table below.
            var isReversed = shapeIndex < 0;
            var revOpposite = isReversed ? -1 : 1;
            // Each named state gets a band of ten depth slots: "Visited" 8, "Down" 7, "Hover" 6
            // and so on down to "Drop Incorrect" 1, with negative bands -1 to -8 for reversed
            // shapes. Any other state name keeps 1 or -1.
            if (string.Compare(state.Name, "Visited", StringComparison.OrdinalIgnoreCase) == 0)
            {
                revOpposite = isReversed ? -1 : 8;
            }
            else
            {
                if (string.Compare(state.Name, "Down", StringComparison.OrdinalIgnoreCase) == 0)
                 {
                     revOpposite = isReversed ? -2 : 7;
                 }
                 else
                 {
                     if (string.Compare(state.Name, "Hover", StringComparison.OrdinalIgnoreCase) == 0)
                     {
                         revOpposite = isReversed ? -3 : 6;
                     }
                     else
                     {
                         if (string.Compare(state.Name, "Disabled", StringComparison.OrdinalIgnoreCase) == 0)
                         {
                             revOpposite = isReversed ? -4 : 5;
                         }
                         else
                         {
                             if (string.Compare(state.Name, "Selected", StringComparison.OrdinalIgnoreCase) == 0)
                             {
                                 revOpposite = isReversed ? -5 : 4;
                             }
                             else
                             {
                                 if (string.Compare(state.Name, "Drag Over", StringComparison.OrdinalIgnoreCase) == 0)
                                 {
                                     revOpposite = isReversed ? -6 : 3;
                                 }
                                 else
                                 {
                                     if (string.Compare(state.Name, "Drop Correct", StringComparison.OrdinalIgnoreCase) == 0)
                                     {
                                         revOpposite = isReversed ? -7 : 2;
                                     }
                                     else
                                     {
                                         if (string.Compare(state.Name, "Drop Incorrect", StringComparison.OrdinalIgnoreCase) == 0)
                                         {
                                             revOpposite = isReversed ? -8 : 1;
                                         }
                                     }
                                 }
                             }
                         }
                     }
                 }
            }
            
            // Worked example: a "Hover" shape with relative index 3 gives parentDepth + 6*10 + 3 =
            // parentDepth + 63. With relative index -1 it gives parentDepth - 30 - 1 = parentDepth
            // - 31.
            return parentDepth + (((revOpposite * 10) + shapeIndex));
        }
        // Ordinary shapes step 100 depth units per layer, so LayerIndex 3 gives StartingDepth +
        // 300.
        return Slide.StartingDepth + LayerIndex * 100;
    }

    #endregion

    /// <summary>
    /// Subclasses that return false take their start and end times from their parent instead of
    /// their own timeline values, whenever a parent exists.
    /// </summary>
    protected virtual bool UsesTimeline => true;

    /// <summary>
    /// An always-shown shape starts at 0 whatever its stored `StartTime`.
    /// </summary>
    public virtual int GetActualStartTime()
    {
        if (!UsesTimeline && Parent != null)
        {
            return Parent.GetActualStartTime();
        }

        var result = StartTime;
        if (AlwaysShow)
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Same rule as `GetActualStartTime`, but both the start time and the always-show flag are read
    /// for the given language.
    /// </summary>
    public int GetActualStartTimeForLanguage(ILanguage language)
    {
        if (!UsesTimeline && Parent != null)
        {
            return Parent.GetActualStartTimeForLanguage(language);
        }

        var result = GetStartTimeForLanguage(language);
        if (GetAlwaysShowForLanguage(language))
        {
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Always-shown shapes, and those set to show until the end, end at the slide's duration
    /// instead of their own `EndTime`.
    /// </summary>
    public int GetActualEndTime()
    {
        if (!UsesTimeline && Parent != null)
        {
            return Parent.GetActualEndTime();
        }

        var result = EndTime;
        if (AlwaysShow || ShowUntilEnd)
        {
            result = this.Slide.Duration;
        }

        return result;
    }
    /// <summary>
    /// The language variant ends at that language's total slide duration, which can differ from
    /// `Slide.Duration` when translated timing differs.
    /// </summary>
    public int GetActualEndTimeForLanguage(ILanguage language)
    {
        if (!UsesTimeline && Parent != null)
        {
            return Parent.GetActualEndTimeForLanguage(language);
        }

        var result = GetEndTimeForLanguage(language);
        if (GetAlwaysShowForLanguage(language) || GetShowUntilEndForLanguage(language))
        {
            result = Slide.GetTotalDurationForLanguage(language);
        }
        return result;
    }

    /// <summary>
    /// Set only at the end of `AddPlayerEventsCore`; it stays at its prior value for shapes not
    /// shown in the timeline.
    /// </summary>
    public int ExitDuration => cachedExitDuration;

    /// <summary>
    /// Adds the timeline actions that show and hide this shape. Shapes with `ShowInTimeline` off
    /// get none, and `cachedExitDuration` is left as it was.
    /// </summary>
    protected virtual void AddPlayerEventsCore(IPlayerService service, IPlayerTimeline timeLine, bwStageObject stageObj)
    {
        if (this.ShowInTimeline)
        {
            var timingCalc = ShapeTimingCalculator.Create(service, this);
            // An initial state of "Hidden" means no show action is scheduled, but the hide logic
            // below still runs.
            if (InitialState != "Hidden")
            {
                var shouldShowCondition = ShapePublishCache.GetShouldShowConditionally(stageObj, this);
                bwCondition condition = null;
                // For conditionally shown shapes, the show only happens when the player variable
                // "<UniqueKey>_Visible" is true.
                if (shouldShowCondition)
                {
                    condition = new bwCondition(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", UniqueKey + "_Visible"), eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean));
                }
                this.AddShowAction(service, timeLine, timingCalc, this.Slide.GetRelativeKey(this, timeLine), condition);
            }
            //adding hide action
            var timingForLanguage = service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? timingCalc.GetTimingForLanguage(service.PublishSettings.Language) : timingCalc;
            // With all languages in one folder, each language gets its own hide or transition-out
            // action, tagged with that language.
            if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
            {
                List<bwEvtTransitionOutComplete> tranOutEvents = null;
                bwActIfThen thenAction = null;
                foreach (var language in service.PublishSettings.Languages)
                {
                    var variant = timingCalc.GetTimingForLanguage(language);
                    // A hide action is needed when there is an exit animation or the shape ends
                    // more than 5 ms before the slide. For example, with a 10000 ms slide, an end
                    // at 9990 ms needs a hide, but an end at 9996 ms counts as the end of the
                    // slide.
                    if (variant.ExitDuration != TimeSpan.Zero ||
                        variant.EndTime < TimeSpan.FromMilliseconds(this.Slide.GetTotalDurationForLanguage(language) - 5))
                    {
                        var hideAction = (bwEvent)this.AddHideAction(service, timeLine, variant, stageObj, language);
                        hideAction.Language = language;
                    }
                    //we need a transition event that will get triggered when exit animation compltets
                    else
                    {
                        // The transition-out restructuring runs at most once per call, even across
                        // several languages. A list that is found but empty is not searched again,
                        // and it leaves `thenAction` null, so no action is added for those
                        // languages.
                        if (tranOutEvents == null)
                        {
                            // All existing transition-out-complete events are removed and their
                            // actions are moved into one "TransitionOut" action group. A single
                            // new event runs that group, so the actions stay reachable from both
                            // the event and the timeline.
                            tranOutEvents = stageObj.FindAllEvents<bwEvtTransitionOutComplete>();
                            if (tranOutEvents is { Count: > 0 })
                            {
                                foreach (var tranOutEvent in tranOutEvents)
                                {
                                    stageObj.RemoveEvent(tranOutEvent);
                                }
                                var grp = new bwActionGroup("TransitionOut");
                                foreach (var tranOutEvent in tranOutEvents)
                                {
                                    if (tranOutEvent.Actions?.Actions != null)
                                    {
                                        foreach (var act in tranOutEvent.Actions.Actions)
                                        {
                                            grp.AddAction(act);
                                        }
                                    }
                                }
                                stageObj.AddActionGroup(grp);
                                var trigger = new bwEvtTransitionOutComplete();
                                trigger.AddAction(new bwActExeActionGroup(grp.Name));
                                stageObj.AddEvent(trigger);
                                var relativeKey = this.Slide.GetRelativeKey(this, timeLine);
                                // The timeline copy of the group runs only if the shape is still
                                // on stage when its end time is reached.
                                thenAction = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(relativeKey, "OnStage"), eValueType.property, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean));
                                thenAction.AddThenAction(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeKey, grp.Name)));
                            }
                        }
                        if (thenAction != null)
                        {
                            var exitEndTime = (int)variant.EndTime.TotalMilliseconds;
                            // The same `thenAction` is scheduled once per language, each time at
                            // that language's own end time, with a one-entry dictionary that maps
                            // the language to that time.
                            var d = new Dictionary<ILanguage, int>
                            {
                                { language, exitEndTime }
                            };
                            var action = timeLine.AddAction(exitEndTime, thenAction,d);
                            ((bwEvent)action).Language = language;

                        }
                    }
                    
                }
            }
            //If we hide the shape and if exit animation is 00:00:00, we don't need to hide the shape since it occurs out of timeline
            else if (timingForLanguage.ExitDuration != TimeSpan.Zero || timingForLanguage.EndTime < TimeSpan.FromMilliseconds(this.Slide.Duration - 5))
            {
                // Single-language case: a real hide is scheduled using the full calculator, with
                // the same 5 ms rule as above.
                this.AddHideAction(service, timeLine, timingCalc, stageObj);
            }
            //we need a transition event that will get triggered when exit animation compltets
            else
            {
                // For a shape that stays to the end with no exit animation, the transition-out
                // actions are restructured as in the combined branch. Nothing is scheduled when
                // the stage object has no such events.
                var tranOutEvents = stageObj.FindAllEvents<bwEvtTransitionOutComplete>();
                if (tranOutEvents is { Count: > 0 })
                {
                    foreach (var tranOutEvent in tranOutEvents)
                    {
                        stageObj.RemoveEvent(tranOutEvent);
                    }
                    {
                        var grp = new bwActionGroup("TransitionOut");
                        foreach (var tranOutEvent in tranOutEvents)
                        {
                            if (tranOutEvent.Actions != null && tranOutEvent.Actions.Actions != null)
                            {
                                foreach (var act in tranOutEvent.Actions.Actions)
                                {
                                    grp.AddAction(act);
                                }
                            }
                        }
                        stageObj.AddActionGroup(grp);
                        var trigger = new bwEvtTransitionOutComplete();
                        trigger.AddAction(new bwActExeActionGroup(grp.Name));
                        stageObj.AddEvent(trigger);
                        {
                            var relativeKey = this.Slide.GetRelativeKey(this, timeLine);
                            var thenAction = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(relativeKey, "OnStage"), eValueType.property, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean));
                            thenAction.AddThenAction(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeKey, grp.Name)));
                            timeLine.AddAction((int)timingForLanguage.EndTime.TotalMilliseconds, thenAction);
                        }
                    }
                }
            }
            // In combined mode this stores the exit duration of the combined calculator, not that
            // of any single language.
            cachedExitDuration = (int) timingForLanguage.ExitDuration.TotalMilliseconds;
        }
    }

    /// <summary>
    /// Any motion path triggered "OnStart" makes the show action play the "Entrance" animation id,
    /// replacing the id set when the action was built.
    /// </summary>
    public void AddShowMotionPaths(bwActShow showAction)
    {
        if (GetMotionPathTriggers("OnStart").Any())
        {
            showAction.AnimationId = "Entrance";
        }
    }

    /// <summary>
    /// Builds the calculator only when there is an entrance or exit animation. The existence checks
    /// keep repeated calls from adding a second "Entrance" or "Exit" animation to the same stage
    /// object.
    /// </summary>
    public void AddAnimations(IPlayerService service, bwStageObject stageObject)
    {
        if (this.HasEntranceAnimation || this.HasExitAnimation)
        {
            var timing = ShapeTimingCalculator.Create(service, this);
            
            if (this.HasEntranceAnimation && stageObject.FindAnimation("Entrance") == null)
            {
                this.Animations.AddEntranceAnimation(stageObject, "Entrance", timing.EntranceDuration);
            }
            if (this.HasExitAnimation && stageObject.FindAnimation("Exit") == null)
            {
                this.Animations.AddExitAnimation(stageObject, "Exit", timing.ExitDuration);
            }
        }
    }

    /// <summary>
    /// Motion paths fired on start are merged into "Entrance", and those fired on end into "Exit".
    /// Each of the shape's own motion paths gets a separate animation named by its unique key.
    /// </summary>
    public void AddMotionPaths(bwStageObject stageObject)
    {
        foreach (var valuePair in GetMotionPathTriggers("OnStart"))
        {
            AnimatorFactory.CreateAnimator(valuePair.Value.CreateAnimation("Entrance"))
                .Animate(new AnimatableStageObject(stageObject, Slide.Size, false, false));
        }
        foreach (var valuePair in this.GetMotionPathTriggers("OnEnd"))
        {
            AnimatorFactory.CreateAnimator(valuePair.Value.CreateAnimation("Exit"))
                .Animate(new AnimatableStageObject(stageObject, Slide.Size, false, false));
        }
        foreach (var valuePair in GetMotionPathTriggers("OnAnimationComplete"))
        {
            // Only "OnAnimationComplete" triggers whose animation guid equals
            // `CommonUtils.IntToGuid(2)` are folded into "Exit"; the rest are not animated here.
            if (valuePair.Key.Data.AnimationGuid == CommonUtils.IntToGuid(2))
            {
                AnimatorFactory.CreateAnimator(valuePair.Value.CreateAnimation("Exit"))
                    .Animate(new AnimatableStageObject(stageObject, Slide.Size, false, false));
            }
        }
        //add motion paths
        foreach (var mp in Animations.MotionPaths)
        {
            AnimatorFactory.CreateAnimator(mp.CreateAnimation(CommonUtils.GetUniqueKey(mp.Guid)))
                .Animate(new AnimatableStageObject(stageObject, Slide.Size, false, false));
        }
    }

    /// <summary>
    /// Schedules the show action at the shape's start time. When languages are combined, a
    /// per-language start time map goes with it; otherwise the map is null.
    /// </summary>
    protected void AddShowAction(IPlayerService service, IPlayerTimeline timeLine, ShapeTimingCalculator shapeTiming,
        string targetId, bwCondition condition = null)
    {
        var showAction = PlayerUtils.GetShowAction(targetId, EntranceAnimationId);
        this.AddShowMotionPaths(showAction);
        if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
        {
            // For separate folders, the timing is narrowed to the published language before the
            // start time is read.
            shapeTiming = shapeTiming.GetTimingForLanguage(service.PublishSettings.Language);
        }
        var startTime = (int) shapeTiming.StartTime.TotalMilliseconds;
        // The map is null when there are no variants. For example, variants with starts of 1.5 s
        // and 2 s become entries 1500 and 2000 keyed by language.
        var translations = service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder ? shapeTiming.Variants?.ToDictionary(variant => variant.Key, variant => (int) variant.Value.StartTime.TotalMilliseconds) : null;
        if (condition != null)
        {
            // The conditional show sets "<UniqueKey>_Visible" to true along with showing the
            // shape, inside the same if-then.
            var ifthen = new bwActIfThen(condition);
            ifthen.AddThenAction(showAction);
            ifthen.AddThenAction(new bwActAdjustVar(PlayerUtils.BuildPath("_player", this.UniqueKey + "_Visible"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(true)));
            timeLine.AddAction(startTime, ifthen, translations);
        }
        else
        {
            timeLine.AddAction(startTime, showAction, translations);
        }
    }
}
