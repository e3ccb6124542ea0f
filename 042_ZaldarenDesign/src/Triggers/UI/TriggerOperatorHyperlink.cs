/*
 * Hyperlink that edits the operator of a trigger or of a trigger condition. Edit fills the control
 * with the operators that fit the context. Save writes the chosen Operators value to the named
 * property of the data object inside a transaction. ObjectGuid names the variable whose data type
 * decides which operators are offered.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using System;
using System.Drawing;
using System.Reflection;

namespace Zaldaren.Design.Triggers.UI;

public sealed class TriggerOperatorHyperlink : TriggerHyperlink
{
    public TriggerOperatorHyperlink(ITriggerBase trigger, string propertyname, Guid objguid, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {
        ConditionItem = null;
        ObjectGuid = objguid;
    }

    public TriggerOperatorHyperlink(ITriggerBase trigger, ITriggerConditionItem item, string propertyname, Guid objguid, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {
        ObjectGuid = objguid;
        ConditionItem = item;
    }

    public Guid ObjectGuid { get; set; }


    public override void Edit(ITriggerControl control)
    {
        control.Clear();

        // With no condition item, or with a condition that uses a variable, the list comes from
        // the variable's data type; a condition that does not use a variable gets only equality
        // and inequality.
        if (ConditionItem == null)
        {
            LoadVariableOperators(control);
        }
        else
        {
            if (ConditionItem.UsingVariable)
            {
                LoadVariableOperators(control);
            }
            else
            {
                LoadShapeOperators(control);
            }
        }

        control.Show(this);
    }

    private void LoadShapeOperators(ITriggerControl control)
    {
        control.Add(new TriggerComboItem(this, Operators.Equality, OperatorsInfo.GetName(Operators.Equality)));
        control.Add(new TriggerComboItem(this, Operators.Inequality, OperatorsInfo.GetName(Operators.Inequality)));
    }

    private void LoadVariableOperators(ITriggerControl control)
    {
        // An ObjectGuid not found among the trigger's variables leaves the list empty.
        IVariable? var = Trigger.Variables.Find(ObjectGuid);
        if (var != null)
        {
            foreach (Operators op in Enum.GetValues(typeof(Operators)))
            {
                // None is never offered.
                if (op != Operators.None)
                {
                    // Keeps only operators defined for the variable's data type.
                    if (OperatorDataValues.ContainsVarDataType([var.VariableDataType], op))
                    {
                        // Without a condition item only non-conditional operators are listed; with
                        // one, only conditional ones.
                        if (ConditionItem == null)
                        {
                            if (!OperatorDataValues.IsConditional(op))
                            {
                                control.Add(new TriggerComboItem(this, op, OperatorsInfo.GetName(op)));
                            }
                        }
                        else
                        {
                            if (OperatorDataValues.IsConditional(op))
                            {
                                control.Add(new TriggerComboItem(this, op, OperatorsInfo.GetName(op)));
                            }
                        }
                    }
                }
            }
        }
    }



    public override bool Save(ITriggerControl control)
    {
        base.Save(control);
        if (control.SelectedItem == null)
        {
            return false;
        }
        TriggerComboItem? item = control.SelectedItem;
        if (item != null)
        {
            PropertyInfo? propertyToEdit = GetPropertyToEdit();
            if (propertyToEdit != null)
            {
                // The transaction label names a condition operator change when a condition item is
                // set.
                StartTransaction(
                    ConditionItem == null ?
                    Properties.Resources.ChangeTriggerOperator :
                    Properties.Resources.ChangeTriggerConditionOperator);
                try
                {
                    // item.Object is the Operators value the list entry was built with.
                    propertyToEdit.SetValue(DataObject, item.Object, null);
                }
                finally
                {
                    EndTransaction(control.Change);
                }
                return true;
            }
        }
        return false;
    }


    public override TriggerHyperlink Clone()
    {
        // Six arguments match the constructor that takes the condition item; a null ConditionItem
        // is passed through and stays null in the clone.
        return (TriggerHyperlink)Activator.CreateInstance(GetType(), Trigger, ConditionItem!, PropertyName, ObjectGuid, Rectangle, Text)!;
    }
}
