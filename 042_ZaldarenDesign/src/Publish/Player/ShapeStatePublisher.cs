using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Writes the state machinery of a shape with states onto its stage object, after the states' data
/// has been exported: the "_state"/"_stateName" variables, one flag variable per built-in state the
/// shape has, and the action groups that triggers and interactions call by name
/// (ActGrpSet...State, ActGrpClear...State, ActGrpClearStateVars).
/// </summary>
public sealed class ShapeStatePublisher
{
    // Built-in states, their flag variables and the action groups that set (and clear) them.
    private static readonly (string State, string Var, string SetGroup, string ClearGroup)[] BuiltInStates =
    {
        (Constants.StateHover, PlayerUtils.HoverVar, PlayerUtils.ActionGroupSetHoverState, PlayerUtils.ActionGroupClearHoverState),
        (Constants.StateDown, PlayerUtils.DownVar, PlayerUtils.ActionGroupSetDownState, PlayerUtils.ActionGroupClearDownState),
        (Constants.StateVisited, PlayerUtils.VisitedVar, PlayerUtils.ActionGroupSetVisitedState, null),
        (Constants.StateSelected, PlayerUtils.CheckedVar, PlayerUtils.ActionGroupSetCheckedState, PlayerUtils.ActionGroupClearCheckedState),
        (Constants.StateDisabled, PlayerUtils.DisabledVar, PlayerUtils.ActionGroupSetDisabledState, null),
        (Constants.StateDragOver, PlayerUtils.DragOverVar, PlayerUtils.ActionGroupSetDragOverState, null),
        (Constants.StateDropCorrect, PlayerUtils.DropCorrectVar, PlayerUtils.ActionGroupSetDropCorrectState, null),
        (Constants.StateDropIncorrect, PlayerUtils.DropIncorrectVar, PlayerUtils.ActionGroupSetDropIncorrectState, null),
        (Constants.StateReview, PlayerUtils.ReviewVar, PlayerUtils.ActionGroupSetReviewState, null),
    };

    private readonly IShape shape;
    private readonly IShapeStates states;
    private readonly bwStageObject stageObj;

    public ShapeStatePublisher(IShape shape, IShapeStates states, ObjectDataEventArgs2 e)
        : this(shape, states, e.Slide, e.Service, e.StageObj)
    {
    }

    public ShapeStatePublisher(IShape shape, IShapeStates states, bwSlideBase slide, IPlayerService service, bwStageObject stageObj)
    {
        this.shape = shape;
        this.states = states;
        this.stageObj = stageObj;
    }

    public void PublishStates()
    {
        if (stageObj == null || states == null)
        {
            return;
        }

        // The player's own name for the "Normal" state is "_default".
        var initialState = shape.InitialState;
        if (string.IsNullOrEmpty(initialState) || string.Equals(initialState, Constants.StateNormal, StringComparison.OrdinalIgnoreCase))
        {
            initialState = PlayerUtils.DefaultState;
        }

        AddVariable(PlayerUtils.StateVar, eVarType.str, initialState);
        AddVariable(PlayerUtils.StateNameVar, eVarType.str, initialState);

        var present = BuiltInStates.Where(b => states.Contains(b.State)).ToList();
        var clearAll = new bwActionGroup(PlayerUtils.ActionGroupClearStateVars);
        foreach (var builtIn in present)
        {
            var isInitial = string.Equals(builtIn.State, initialState, StringComparison.OrdinalIgnoreCase);
            AddVariable(builtIn.Var, eVarType.boolean, isInitial.GetBooleanString());
            clearAll.AddAction(SetFlag(builtIn.Var, false));

            var setGroup = new bwActionGroup(builtIn.SetGroup);
            setGroup.AddAction(SetFlag(builtIn.Var, true));
            setGroup.AddAction(RunSetStates());
            AddActionGroup(setGroup);

            if (builtIn.ClearGroup != null)
            {
                var clearGroup = new bwActionGroup(builtIn.ClearGroup);
                clearGroup.AddAction(SetFlag(builtIn.Var, false));
                clearGroup.AddAction(RunSetStates());
                AddActionGroup(clearGroup);
            }
        }
        AddActionGroup(clearAll);
    }

    private void AddVariable(string name, eVarType type, string value)
    {
        if (stageObj.FindVariable(name) == null)
        {
            stageObj.AddVariable(name, type, value);
        }
    }

    private void AddActionGroup(bwActionGroup group)
    {
        if (stageObj.FindActionGroup(group.Name) == null)
        {
            stageObj.AddActionGroup(group);
        }
    }

    private static bwAction SetFlag(string var, bool value) =>
        new bwActAdjustVar(PlayerUtils.BuildPath("_this", var), eVarOperator.assign, eValueType.boolean, value.GetBooleanString());

    // The player picks the state to show from the flags and "_state".
    private static bwAction RunSetStates() =>
        new bwActExeActionGroup(PlayerUtils.BuildPath("_player", PlayerUtils.ActionGroupSetStates), eValueType.str, "_this");
}
