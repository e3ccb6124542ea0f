/*
 * Wraps one trigger condition as raw values copied from a source condition object. These include
 * two variable identifiers, an operator, string and double forms of two values, a shape identifier
 * with a state operator and name, a data type and an and/or connector. No evaluation or validation
 * happens here.
 */
using System;

namespace Zaldaren.QuizmakerImport.Model;

[Serializable()]
public class TriggerConditionItem : ImportBase
{

    public Guid VariableGuid { get; private set; }
    public Guid Variable2Guid { get; private set; }

    /// <summary>
    /// The leading underscore matches the source property name read in the constructor, so renaming
    /// it here does not change what is read.
    /// </summary>
    public int _Operator { get; private set; }
    public string Value1 { get; private set; }
    /// <summary>
    /// The string and double forms of each value come from separate source properties, and no
    /// conversion between them is done here.
    /// </summary>
    public double FloatValue1 { get; private set; }
    /// <summary>
    /// This value is kept as a string, not a bool, exactly as read.
    /// </summary>
    public string BoolValue { get; private set; }
    public string Value2 { get; private set; }
    public double FloatValue2 { get; private set; }
    public bool LightBoxed { get; private set; }
    public Guid ShapeGuid { get; private set; }
    public int ShapeStateOperator { get; private set; }
    public string ShapeStateName { get; private set; }
    public int TriggerConditionDataType { get; private set; }
    /// <summary>
    /// The operators, data type and connector stay plain integers with no mapping to named values
    /// in this class.
    /// </summary>
    public int AndOr { get; private set; }

    public TriggerConditionItem(object triggerConditionItem)
    {
        VariableGuid = GetProperty<Guid>(triggerConditionItem, "VariableGuid");
        Variable2Guid = GetProperty<Guid>(triggerConditionItem, "Variable2Guid");
        _Operator = GetProperty<int>(triggerConditionItem, "_Operator");
        Value1 = GetProperty<string>(triggerConditionItem, "Value1");
        FloatValue1 = GetProperty<double>(triggerConditionItem, "FloatValue1");
        BoolValue = GetProperty<string>(triggerConditionItem, "BoolValue");
        Value2 = GetProperty<string>(triggerConditionItem, "Value2");
        FloatValue2 = GetProperty<double>(triggerConditionItem, "FloatValue2");
        LightBoxed = GetProperty<bool>(triggerConditionItem, "LightBoxed");
        ShapeGuid = GetProperty<Guid>(triggerConditionItem, "ShapeGuid");
        ShapeStateOperator = GetProperty<int>(triggerConditionItem, "ShapeStateOperator");
        ShapeStateName = GetProperty<string>(triggerConditionItem, "ShapeStateName");
        TriggerConditionDataType = GetProperty<int>(triggerConditionItem, "TriggerConditionDataType");
        AndOr = GetProperty<int>(triggerConditionItem, "AndOr");
    }
}
