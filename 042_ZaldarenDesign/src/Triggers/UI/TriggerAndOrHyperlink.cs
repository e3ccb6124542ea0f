using System;
using System.Drawing;
using System.Globalization;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// The "and"/"or" that joins a condition to the one before it; choosing the other one changes the
/// condition's AndOr.
/// </summary>
public sealed class TriggerAndOrHyperlink : TriggerHyperlink
{
    public TriggerAndOrHyperlink(ITriggerBase trigger, ITriggerConditionItem item, Rectangle rect, string text)
        : base(trigger, nameof(ITriggerConditionItem.AndOr), rect, text)
    {
        ConditionItem = item;
    }

    public override void Edit(ITriggerControl control)
    {
        control.Clear();
        foreach (TriggerANDOR value in Enum.GetValues(typeof(TriggerANDOR)))
        {
            control.Add(new TriggerComboItem(this, value, value.GetDescription()));
        }
        control.Show(this);
    }

    public override bool Save(ITriggerControl control)
    {
        base.Save(control);
        if (control.SelectedItem?.Object is not TriggerANDOR value || ConditionItem == null)
        {
            return false;
        }

        StartTransaction(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
        try
        {
            ConditionItem.AndOr = value;
        }
        finally
        {
            EndTransaction(control.Change);
        }

        return true;
    }

    public override TriggerHyperlink Clone()
    {
        return new TriggerAndOrHyperlink(Trigger, ConditionItem, Rectangle, Text);
    }
}
