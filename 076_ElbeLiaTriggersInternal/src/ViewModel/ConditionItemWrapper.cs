/*
 * Adapts a legacy trigger condition item to IConditionItem by forwarding every property to it,
 * with no copy or cache. Writes through the wrapper therefore show up on the legacy item at once,
 * and the other way round. Description, ShapeStateLocalName and UsingVariable are read-only here.
 */
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ConditionItemWrapper : IConditionItem
{
    private readonly ITriggerConditionItem conditionItem;

    public string Description => conditionItem.Description;

    public string BoolValue
    {
        get => conditionItem.BoolValue;
        set => conditionItem.BoolValue = value;
    }

    public string ShapeStateName
    {
        get => conditionItem.ShapeStateName;
        set => conditionItem.ShapeStateName = value;
    }

    public string ShapeStateLocalName => conditionItem.ShapeStateLocalName;

    public string Value1
    {
        get => conditionItem.Value1;
        set => conditionItem.Value1 = value;
    }

    public string Value2
    {
        get => conditionItem.Value2;
        set => conditionItem.Value2 = value;
    }

    public double FloatValue1
    {
        get => conditionItem.FloatValue1;
        set => conditionItem.FloatValue1 = value;
    }

    public double FloatValue2
    {
        get => conditionItem.FloatValue2;
        set => conditionItem.FloatValue2 = value;
    }

    /// <summary>
    /// Gives callers the underlying item, for example when a wizard clones it into a trigger.
    /// </summary>
    public ITriggerConditionItem LegacyConditionItem => conditionItem;

    public Guid ShapeGuid
    {
        get => conditionItem.ShapeGuid;
        set => conditionItem.ShapeGuid = value;
    }

    public Guid VariableGuid
    {
        get => conditionItem.VariableGuid;
        set => conditionItem.VariableGuid = value;
    }

    public Guid Variable2Guid
    {
        get => conditionItem.Variable2Guid;
        set => conditionItem.Variable2Guid = value;
    }

    public TriggerConditionDataType TriggerConditionDataType
    {
        get => conditionItem.TriggerConditionDataType;
        set => conditionItem.TriggerConditionDataType = value;
    }

    public bool LightBoxed
    {
        get => conditionItem.LightBoxed;
        set => conditionItem.LightBoxed = value;
    }

    /// <summary>
    /// Operator maps to the legacy member named _Operator, not to a member called Operator.
    /// </summary>
    public Operators Operator
    {
        get => conditionItem._Operator;
        set => conditionItem._Operator = value;
    }

    public Operators ShapeStateOperator
    {
        get => conditionItem.ShapeStateOperator;
        set => conditionItem.ShapeStateOperator = value;
    }

    public TriggerANDOR AndOr
    {
        get => conditionItem.AndOr;
        set => conditionItem.AndOr = value;
    }

    /// <summary>
    /// The wrapped item itself acts as the history data that can be passed to trigger change
    /// actions.
    /// </summary>
    public IHistoryData HistoryData => conditionItem;

    public bool UsingVariable => conditionItem.UsingVariable;

    /// <summary>
    /// The item is stored without a null check, so a null item makes the first member access throw
    /// NullReferenceException.
    /// </summary>
    public ConditionItemWrapper(ITriggerConditionItem conditionItem)
    {
        this.conditionItem = conditionItem;
    }
}
