using System.Drawing;
using System.Globalization;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// The true/false value of a set-variable action or of a condition on a true/false variable. The
/// value is kept as the saved text BooleanInfo writes ("true"/"false"), or as a bool where the
/// edited property is one.
/// </summary>
public sealed class TriggerBooleanHyperlink : TriggerHyperlink
{
    public TriggerBooleanHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {
    }

    public TriggerBooleanHyperlink(ITriggerBase trigger, ITriggerConditionItem item, string propertyname, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {
        ConditionItem = item;
    }

    public override void Edit(ITriggerControl control)
    {
        control.Clear();
        control.Add(new TriggerComboItem(this, true, BooleanInfo.ToLocalizedString(true)));
        control.Add(new TriggerComboItem(this, false, BooleanInfo.ToLocalizedString(false)));
        control.Show(this);
    }

    public override bool Save(ITriggerControl control)
    {
        base.Save(control);
        if (control.SelectedItem?.Object is not bool value)
        {
            return false;
        }

        var property = GetPropertyToEdit();
        if (property == null)
        {
            return false;
        }

        StartTransaction(string.Format(CultureInfo.CurrentCulture, Properties.Resources.ChangeTriggerX, Trigger.ActionDescription()));
        try
        {
            property.SetValue(DataObject, property.PropertyType == typeof(bool)
                ? value
                : BooleanInfo.GetSaveAsString(value ? Boolean.True : Boolean.False), null);
        }
        finally
        {
            EndTransaction(control.Change);
        }

        return true;
    }

    public override TriggerHyperlink Clone()
    {
        return new TriggerBooleanHyperlink(Trigger, ConditionItem, PropertyName, Rectangle, Text);
    }
}
