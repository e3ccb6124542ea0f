/*
 * Builds the player actions a shape contributes at publish time: show and hide actions, actions
 * that move it into a named state, toggles between two states, and the save and restore pairs used
 * for resume. GetSaveStateActions registers string variables on the slide's player object and
 * emits store actions into them. GetRestoreStateActions only emits a restore action when a
 * variable with the expected name already exists on that object, so saving must have run first for
 * anything to be restored. ShouldPublishAsStateGroup decides, in both save and restore, whether
 * extra per-shape variables are handled for the shapes inside each state. GetObjectStateActions
 * maps a state name to player action groups, and the toggle methods wrap two of its results in a
 * runtime if/else.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Actions.Resume;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Collections;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Layout;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Model;
using Zaldaren.Video;
using MessagePack;
using Serilog;

namespace Zaldaren.Design;

/// <summary>
/// A base shape that can be used to create new shapes
/// </summary>
public abstract partial class Shape : TimeCollectionItem, IAppearanceCallback, IAssetUser, IShape, IScoringDataProvider, IManifestFeatureData, IShapePrivateData, IDeserializationComplete, ITriggerBranching
{
    /// <summary>
    /// Creates the 'show' actions for the shape when the eventual player is created - these do not need to specify 'section actions'
    /// because that is done by the calling code.
    /// </summary>
    public virtual IList<bwAction> CreateShowActions(IPlayerService service, bwStageObject stageObject, string relativeId)
    {
        // The show action uses the entrance animation, and AddShowMotionPaths attaches motion
        // paths to that same action before it is returned as a one-element list.
        var showAction = PlayerUtils.GetShowAction(relativeId, EntranceAnimationId);
        AddShowMotionPaths(showAction);
        return [showAction];
    }

    /// <summary>
    /// Creates the 'hide' actions for the shape when the eventual player exits - these do not need to specify 'section actions'
    /// because that is done by the calling code.
    /// </summary>
    public virtual IList<bwAction> CreateHideActions(IPlayerService service, IShape shape, bwStageObject stageObj, object context)
    {
        // Resolves this shape's relative key through the owning shape and the trigger context,
        // then delegates to the overload that takes a ready key.
        return CreateHideActions(service, stageObj, shape.GetRelativeKey(this, context));
    }

    public virtual IList<bwAction> CreateHideActions(IPlayerService service, bwStageObject stageObject, string relativeId)
    {
        // Mirrors CreateShowActions: the exit animation drives the hide, and AddHideMotionPaths
        // adds motion paths to the one returned action.
        var hideAction = PlayerUtils.GetHideAction(relativeId, ExitAnimationId);
        AddHideMotionPaths(hideAction);
        return [hideAction];
    }

    /// <summary>
    /// The event used for release
    /// </summary>
    public bwEvent GetReleaseEvent() => new bwEvtRelease();

    /// <summary>
    /// Returns true as soon as any state holds a non-default, top-level shape that yields a player
    /// shape whose parent container is an IShapeState. It returns false when HasStates is false or
    /// when no shape matches.
    /// </summary>
    internal bool ShouldPublishAsStateGroup(IPlayerService service)
    {
        var result = false;

        if (HasStates)
        {
            foreach (var state in States.AsReadOnly())
            {
                foreach (var shape in state.Shapes.AsReadOnly())
                {
                    // The default shape of a state never makes this a state group.
                    if (shape == state.DefaultShape)
                    {
                        continue;
                    }

                    // Only top-level shapes (no Parent) are checked; nested shapes are skipped.
                    if (shape.Parent != null)
                    {
                        continue;
                    }

                    var playerShapes = shape.GetPlayerShapes(service);

                    // A null or empty result from GetPlayerShapes counts the same as no match.
                    if (playerShapes != null && playerShapes.Count > 0)
                    {
                        foreach (var ps in playerShapes)
                        {
                            var container = ps.GetParentContainer;
                            if (container is IShapeState)
                            {
                                result = true;
                                break;
                            }
                        }
                    }

                    // The result flag is the only way out of the nested loops, so it is tested at
                    // each level to stop at the first match.
                    if (result)
                    {
                        break;
                    }
                }

                if (result)
                {
                    break;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Emits store actions that copy the shape's runtime state into slide variables. Each variable
    /// is added to the slide object only once, and the returned list holds one store action per
    /// variable written.
    /// </summary>
    public List<bwAction> GetSaveStateActions(IPlayerService service, bwObject obj, ITriggerBase trigger, object context, object variablesStorageContext)
    {
        var actions = new List<bwAction>();

        var slideKey = CommonUtils.GetUniqueKey(Slide.Guid);
        var itemKey = CommonUtils.GetUniqueKey(Guid);
        // The key base joins the slide and item keys; with keys "S1" and "I2" it is "S1_I2", and
        // the first variable is "S1_I2" followed by ResumeVariableName.
        var keyBase = $"{slideKey}_{itemKey}";
        // The trigger-relative path of this shape; it can be "_this", which the state-group branch
        // below rewrites.
        var setObjectName = trigger.ITrigger.GetRelativeKey(this, context);

        // Get the 'slide' bwObject parent for the 'variablesStorageContext'
        var slideObject = variablesStorageContext as bwObject ?? GetSlideObjectForStateActions(context);

        // create the actual variable to store the state
        var stateVar = new bwVariable(keyBase + ResumeVariableName, eVarType.str);
        // Checking before adding keeps one variable per name when several triggers save the same
        // shape.
        if (slideObject.FindVariable(stateVar.Name) == null)
        {
            slideObject.AddVariable(stateVar);
        }

        // Store targets are written as the slide's relative path, then a dot, then the variable
        // name.
        var fromPath = trigger.ITrigger.GetRelativeKey(Slide, context);

        // This store action is always emitted, whether or not the shape publishes as a state
        // group.
        actions.Add(new bwActStoreObjectResume(setObjectName, fromPath + "." + stateVar.Name));

        //For non-static state groups (has multiple shapes in it) we need to save the shapes state as well.

        // Note - the 'slideObject' passed in below could require a full path I'm note sure -
        // It should be ok since all 'state shapes' are at the top level I'm not sure we ever publish state shapes that are not

        if (ShouldPublishAsStateGroup(service))
        {
            // "_this" is replaced by UniqueKey so the state-group object gets an explicit name.
            if (setObjectName == "_this")
            {
                setObjectName = UniqueKey;
            }

            // The UniqueKey segment is inserted before the last path segment: "Slide2.shapeA" with
            // UniqueKey "K" becomes "Slide2.K.shapeA". A name with no dot, such as "K", is left as
            // it is.
            var lastDot = setObjectName.LastIndexOf('.');
            if (lastDot > -1)
            {
                setObjectName = setObjectName.Insert(lastDot, "." + UniqueKey);
            }

            // create the actual variable to store the state - this inserts an additional 'itemKey' above in the key base that
            // would normally only be there if the 'ShouldPublishAsStateGroup' evaluates to true
            stateVar = new bwVariable($"{keyBase}_{keyBase}{ResumeVariableName}", eVarType.str);
            // The group variable repeats the key base, giving "S1_I2_S1_I2" followed by
            // ResumeVariableName for the example keys above.
            if (slideObject.FindVariable(stateVar.Name) == null)
            {
                slideObject.AddVariable(stateVar);
            }

            actions.Add(new bwActStoreObjectResume(setObjectName, fromPath + "." + stateVar.Name));

            // Drops the last UniqueKey.Length characters; when the name came from "_this" and is
            // exactly UniqueKey, this leaves an empty prefix, so each child key below is just the
            // child's UniqueKey.
            setObjectName = setObjectName.Remove(setObjectName.Length - UniqueKey.Length);
            foreach (var state in States)
            {
                foreach (var shape in state.Shapes)
                {
                    // State shapes are skipped; only the other shapes held in each state get their
                    // own variable.
                    if (shape.IsStateShape)
                    {
                        continue;
                    }

                    // The child's store target is the trimmed prefix followed by the child's
                    // UniqueKey.
                    var key = setObjectName + shape.UniqueKey;

                    // create the actual variable to store the state
                    stateVar = new bwVariable($"{keyBase}_{shape.UniqueKey}{ResumeVariableName}", eVarType.str);
                    // One variable per child, named from the key base, an underscore, the child's
                    // UniqueKey and ResumeVariableName.
                    if (slideObject.FindVariable(stateVar.Name) == null)
                    {
                        slideObject.AddVariable(stateVar);
                    }

                    actions.Add(new bwActStoreObjectResume(key, fromPath + "." + stateVar.Name));
                }
            }
        }

        // For a grouped shape whose trigger sets the state named "Selected" (any letter case),
        // every other shape with the same GroupId is also stored, into a variable named from its
        // own Guid key plus "_state".
        if (!string.IsNullOrEmpty(GroupId) && string.Compare(trigger.Data.SetShapeStateName, "Selected", StringComparison.OrdinalIgnoreCase) == 0)
        {
            foreach (var shape in Slide.GetShapesByGroupId(GroupId, false))
            {
                // This shape is skipped here because its own state was already stored above.
                if (shape == this)
                {
                    continue;
                }

                // slideKey is reused here to hold the group member's key, not the slide's.
                slideKey = CommonUtils.GetUniqueKey(shape.Guid);
                var stateVarName = new bwVariable(slideKey + "_state", eVarType.str);
                if (slideObject.FindVariable(stateVarName.Name) == null)
                {
                    slideObject.AddVariable(stateVarName);
                }

                setObjectName = trigger.ITrigger.GetRelativeKey(shape, context); ;

                actions.Add(new bwActStoreObjectResume(setObjectName, fromPath + "." + stateVarName.Name));
            }
        }

        return actions;
    }

    /// <summary>
    /// Returns the object path that restore shows or hides: UniqueKey when a state group is
    /// addressed as "_this", otherwise the trigger-relative key.
    /// </summary>
    public string GetRestoreStatePath(IPlayerService service, ITriggerBase trigger, object context)
    {
        var setObjectName = trigger.ITrigger.GetRelativeKey(this, context);

        if (ShouldPublishAsStateGroup(service) && setObjectName == "_this")
        {
            return UniqueKey;
        }

        return setObjectName;
    }

    /// <summary>
    /// Emits restore actions for the variables that save created, then sets visibility from the
    /// slide's visible variable. The visibility if/else is added even when no stored variable is
    /// found.
    /// </summary>
    public List<bwAction> GetRestoreStateActions(IPlayerService service, bwObject obj, ITriggerBase trigger, object context, object variablesStorageContext)
    {
        var actions = new List<bwAction>();

        // restoreVarKeybase and rootStateVariableName start with the same value; only
        // rootStateVariableName is reassigned in the state-group branch.
        var restoreVarKeybase = RestoreStateKeyBase + ResumeVariableName;
        var setObjectName = trigger.ITrigger.GetRelativeKey(this, context);

        // Get the 'slide' bwObject parent for the 'variablesStorageContext'
        var slideObject = variablesStorageContext as bwObject ?? GetSlideObjectForStateActions(context);

        // Example: _player.Slide2.bwLayout_2.bwLayout_2_resume
        var restorePath = trigger.ITrigger.GetRelativeKey(Slide, context);

        var path = GetRestoreStatePath(service, trigger, context);

        var rootStateVariableName = RestoreStateKeyBase + ResumeVariableName;

        // A restore action is added only when this variable exists on the slide object; otherwise
        // nothing of the shape's own state is restored.
        if (slideObject.FindVariable(restoreVarKeybase) != null)
        {
            actions.Add(new bwActRestoreObjectResumeState(setObjectName, restorePath + "." + restoreVarKeybase, IsDragItem));
        }

        // Shapes with states run the player's _setstates group with this shape's path as a string
        // argument.
        if (HasStates)
        {
            // setup states for a state shape - the section should be available
            // this is needed only if restoring because publish normally handles this
            actions.Add(new bwActExeActionGroup(PlayerUtils.BuildPath("_player", "_setstates"), eValueType.str, setObjectName));
        }

        // Applies the same "_this" replacement and UniqueKey insertion as GetSaveStateActions, so
        // the restore targets follow the same path shape.
        if (ShouldPublishAsStateGroup(service))
        {
            if (setObjectName == "_this")
            {
                setObjectName = UniqueKey;
            }

            var lastDot = setObjectName.LastIndexOf('.');
            if (lastDot > -1)
            {
                setObjectName = setObjectName.Insert(lastDot, "." + UniqueKey);
            }

            // Repeats the key base around an underscore, the same doubled pattern that save uses
            // for the group variable.
            rootStateVariableName = RestoreStateKeyBase + "_" + restoreVarKeybase;

            if (slideObject.FindVariable(rootStateVariableName) != null)
            {
                actions.Add(new bwActRestoreObjectResumeState(setObjectName, restorePath + "." + rootStateVariableName, IsDragItem));
            }

            // Trims the same trailing UniqueKey.Length characters as in save before the child keys
            // are built.
            setObjectName = setObjectName.Remove(setObjectName.Length - UniqueKey.Length);
            foreach (var state in States)
            {
                foreach (var shape in state.Shapes)
                {
                    if (shape.IsStateShape)
                    {
                        continue;
                    }

                    rootStateVariableName = RestoreStateKeyBase + "_" + shape.UniqueKey + ResumeVariableName;

                    // Children whose variable was never created are skipped instead of restored.
                    if (slideObject.FindVariable(rootStateVariableName) == null)
                    {
                        continue;
                    }

                    var key = setObjectName + shape.UniqueKey;

                    actions.Add(new bwActRestoreObjectResumeState(key, restorePath + "." + rootStateVariableName, IsDragItem));
                }
            }
        }

        // Hides the shape when the slide's visible variable is false and shows it in every other
        // case, through the path from GetRestoreStatePath.
        var show = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(restorePath, VisibleVarName), eValueType.var, BridgeWaterValueHelper.GetBooleanString(false), eValueType.boolean));
        show.AddThenAction(new bwActHide(path, eValueType.str));
        show.AddElseAction(new bwActShow(path, eValueType.str));
        actions.Add(show);

        // Group members are restored only when their "_state" variable exists, matching the names
        // that save added for a "Selected" trigger.
        if (!string.IsNullOrEmpty(GroupId) && string.Compare(trigger.Data.SetShapeStateName, "Selected", StringComparison.OrdinalIgnoreCase) == 0)
        {
            foreach (var shape in Slide.GetShapesByGroupId(GroupId, false))
            {
                if (shape == this)
                {
                    continue;
                }

                var stateVarName = CommonUtils.GetUniqueKey(shape.Guid) + "_state";
                if (slideObject.FindVariable(stateVarName) == null)
                {
                    continue;
                }

                setObjectName = trigger.ITrigger.GetRelativeKey(shape, context); ;

                actions.Add(new bwActRestoreObjectResumeState(setObjectName, restorePath + "." + stateVarName, IsDragItem));

                // This check has no else branch: a group member is hidden when the slide's visible
                // variable is false and is left as it is otherwise.
                var show2 = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(restorePath, VisibleVarName), eValueType.var, BridgeWaterValueHelper.GetBooleanString(false), eValueType.boolean));
                show2.AddThenAction(new bwActHide(setObjectName, eValueType.str));
                actions.Add(show2);
            }
        }
        return actions;
    }

    /// <summary>
    /// Casts the context to bwObject. If that object's parent is tagged with this shape's slide,
    /// the parent is used as the slide object; otherwise the context object itself is used.
    /// </summary>
    public bwObject GetSlideObjectForStateActions(object context)
    {
        var contextObject = context as bwObject;
        if (contextObject.ObjectParent?.Tag == Slide)
        {
            return contextObject.ObjectParent;
        }

        return contextObject;
    }

    /// <summary>
    /// Delegates to the slide, passing this shape and the stage object.
    /// </summary>
    public bool ShouldShowConditionally(bwStageObject stageObj)
    {
        return Slide.ShouldShowShapeConditionally(this, stageObj);
    }

    /// <summary>
    /// Builds the actions that put the shape into the named state, either directly or by running
    /// action groups on the player object at relativeId.
    /// </summary>
    public List<bwAction> GetObjectStateActions(IPlayerService service, bwStageObject stageObj, string stateName, string relativeId)
    {
        // "Normal" is renamed "_default", so for a shape with states it reaches the final generic
        // branch below.
        if (stateName == "Normal")
        {
            stateName = "_default";
        }

        var toReturn = new List<bwAction>();

        // Conditional visibility applies only when a stage object is given and the publish cache
        // reports it for this shape.
        var showConditionally = stageObj != null && ShapePublishCache.GetShouldShowConditionally(stageObj, this);

        if (showConditionally)
        {
            var slideId = Slide.Id.ToString(CultureInfo.InvariantCulture);
            var showVar = UniqueKey + "_Visible";
            // Registers a boolean "<UniqueKey>_Visible" variable, default true, under the slide's
            // id using invariant formatting.
            service.AddVariable(slideId, showVar, eVarType.boolean, BridgeWaterValueHelper.GetBooleanString(true), true);
        }

        // "Hidden" only runs the hide actions and, when conditional, sets the visible flag to
        // false; no enabled or state-group actions are emitted.
        if (stateName == "Hidden")
        {
            toReturn.AddRange(CreateHideActions(service, stageObj, relativeId));

            if (showConditionally)
            {
                toReturn.Add(new bwActAdjustVar(PlayerUtils.BuildPath("_player", UniqueKey + "_Visible"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
            }
        }
        else
        {
            // Show actions run only when the object is not already on stage, so a visible shape
            // does not replay its entrance.
            var ifAction = new bwActIfThen(new bwCompare(eCompareOp.eq, relativeId + ".OnStage", eValueType.property, BridgeWaterValueHelper.GetBooleanString(false), eValueType.boolean));
            foreach (var a in CreateShowActions(service, stageObj, relativeId))
            {
                ifAction.AddThenAction(a);
            }

            toReturn.Add(ifAction);

            if (showConditionally)
            {
                toReturn.Add(new bwActAdjustVar(PlayerUtils.BuildPath("_player", UniqueKey + "_Visible"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(true)));
            }
            // Without states, the shape is enabled for every name except "Disabled", and the
            // review group runs only for "Review" when SupportsReview is true.
            if (!HasStates)
            {
                toReturn.Add(new bwActSetEnabled(relativeId, stateName != "Disabled"));
                if (SupportsReview && stateName == "Review")
                {
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetReviewState")));
                }
            }
            else
            {
                // Each built-in state clears the state variables first and then runs its own set
                // group, so flags from an earlier state do not remain.
                if (stateName == "Hover")
                {
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetHoverState")));
                }
                else if (stateName == "Selected")
                {
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetCheckedState")));
                }
                else if (stateName == "Visited")
                {
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetVisitedState")));
                }
                else if (stateName == "Down")
                {
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetDownState")));
                }
                else if (stateName == "Review" && SupportsReview)
                {
                    // Review resets only the hover, down and disabled flags of states the shape
                    // has, then runs the review group without clearing the other state variables.
                    if (States.Contains("Hover"))
                    {
                        toReturn.Add(new bwActAdjustVar(PlayerUtils.BuildPath(relativeId, "_hover"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
                    }
                    if (States.Contains("Down"))
                    {
                        toReturn.Add(new bwActAdjustVar(PlayerUtils.BuildPath(relativeId, "_down"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
                    }
                    if (States.Contains("Disabled"))
                    {
                        toReturn.Add(new bwActAdjustVar(PlayerUtils.BuildPath(relativeId, "_disabled"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
                    }
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetReviewState")));
                }
                else if (stateName == "Disabled")
                {
                    // Disabled resets the hover and down flags if those states exist and then runs
                    // the disabled group; ActGrpClearStateVars is not called here.
                    if (States.Contains("Hover"))
                    {
                        toReturn.Add(new bwActAdjustVar(PlayerUtils.BuildPath(relativeId, "_hover"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
                    }
                    if (States.Contains("Down"))
                    {
                        toReturn.Add(new bwActAdjustVar(PlayerUtils.BuildPath(relativeId, "_down"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
                    }
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetDisabledState")));
                }
                else if (stateName == "Drag Over")
                {
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetDragOverState")));
                }
                else if (stateName == "Drop Correct")
                {
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetDropCorrectState")));
                }
                else if (stateName == "Drop Incorrect")
                {
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    toReturn.Add(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpSetDropIncorrectState")));
                }
                else
                {
                    // Any other name, "_default" included, is compared to the object's _state
                    // variable at runtime. If it matches, state variables are cleared and
                    // _setstates runs again. Otherwise _state is set, _disabled is cleared if that
                    // state exists, state variables are cleared, the object state is set and
                    // _setstates runs.
                    var action = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(relativeId, "_state"), eValueType.var, stateName, eValueType.str));
                    action.AddThenAction(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    action.AddThenAction(new bwActExeActionGroup(PlayerUtils.BuildPath("_player", "_setstates"), eValueType.str, relativeId));

                    action.AddElseAction(new bwActAdjustVar(PlayerUtils.BuildPath(relativeId, "_state"), eVarOperator.assign, eValueType.str, stateName));
                    if (States.Contains("Disabled"))
                    {
                        action.AddElseAction(new bwActAdjustVar(PlayerUtils.BuildPath(relativeId, "_disabled"), eVarOperator.assign, eValueType.boolean, BridgeWaterValueHelper.GetBooleanString(false)));
                    }
                    action.AddElseAction(new bwActExeActionGroup(PlayerUtils.BuildPath(relativeId, "ActGrpClearStateVars")));
                    action.AddElseAction(new bwActSetObjectState(relativeId, stateName));
                    action.AddElseAction(new bwActExeActionGroup(PlayerUtils.BuildPath("_player", "_setstates"), eValueType.str, relativeId));

                    toReturn.Add(action);
                }
            }
        }

        return toReturn;
    }

    /// <summary>
    /// Only "Hidden" and "Disabled" can be toggled; every other name returns an empty list.
    /// </summary>
    public List<bwAction> GetObjectToggleStateActions(IPlayerService service, bwStageObject stageObj, string stateName, string relativeId)
    {
        switch (stateName)
        {
            case "Hidden":
                return CreateToggleVisibleAction(service, stageObj, relativeId);

            case "Disabled":
                return CreateToggleDisabledAction(service, stageObj, relativeId);

            default:
                return new List<bwAction>();
        }
    }

    /// <summary>
    /// Shows the shape when it is off stage, and hides it otherwise.
    /// </summary>
    private List<bwAction> CreateToggleVisibleAction(IPlayerService service, bwStageObject stageObj, string relativeId)
    {
        // At runtime an off-stage shape gets the "Normal" state actions and an on-stage shape gets
        // the "Hidden" actions.
        var action = new bwActIfThen(new bwCompare(eCompareOp.eq, relativeId + ".OnStage", eValueType.property, BridgeWaterValueHelper.GetBooleanString(false), eValueType.boolean));
        foreach (var a in GetObjectStateActions(service, stageObj, "Normal", relativeId))
        {
            action.AddThenAction(a);
        }
        foreach (var a in GetObjectStateActions(service, stageObj, "Hidden", relativeId))
        {
            action.AddElseAction(a);
        }
        return new List<bwAction> { action };
    }

    /// <summary>
    /// Puts a disabled shape back to its normal state, and disables it otherwise.
    /// </summary>
    private List<bwAction> CreateToggleDisabledAction(IPlayerService service, bwStageObject stageObj, string relativeId)
    {
        // When the disabled variable is true the shape gets the "Normal" state actions; otherwise
        // it gets the "Disabled" state actions.
        var action = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath(relativeId, PlayerUtils.DisabledVar), eValueType.var, BridgeWaterValueHelper.GetBooleanString(true), eValueType.boolean));
        foreach (var a in GetObjectStateActions(service, stageObj, "Normal", relativeId))
        {
            action.AddThenAction(a);
        }
        foreach (var a in GetObjectStateActions(service, stageObj, "Disabled", relativeId))
        {
            action.AddElseAction(a);
        }
        return new List<bwAction> { action };
    }
}
