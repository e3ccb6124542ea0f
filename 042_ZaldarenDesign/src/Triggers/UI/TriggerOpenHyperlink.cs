/*
 * Hyperlink for a trigger property that holds a file or URL, edited through TriggerOpenButton.
 * Edit seeds the control with the link's current text and shows it there. Save writes the
 * control's text back to the data object through reflection inside a transaction.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Internal;
using System;
using System.Drawing;
using System.Reflection;

namespace Zaldaren.Design.Triggers.UI;

public sealed class TriggerOpenHyperlink : TriggerHyperlink
{
    public TriggerOpenHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {

    }

    public TriggerOpenHyperlink(ITriggerBase trigger, ITriggerConditionItem item, string propertyname, Rectangle rect, string text)
        : base(trigger, propertyname, rect, text)
    {
        ConditionItem = item;
    }


    public override void Edit(ITriggerControl control)
    {
        control.Clear();
        control.SetSimpleStyle(true);
        // The current text is passed for both item arguments so the editor opens showing it.
        control.Add(new TriggerComboItem(this, Text, Text));
        control.Show(this);
    }

    public override Type TriggerControlType => typeof(TriggerOpenButton);

    public override bool Save(ITriggerControl control)
    {
        base.Save(control);
        if (control.SelectedItem == null)
        {
            return false;
        }
        if (control.SelectedItem is TriggerComboItem item)
        {
            PropertyInfo? propertyToEdit = GetPropertyToEdit();
            if (propertyToEdit != null)
            {
                StartTransaction(Properties.Resources.ChangeTriggerOpenValue);
                try
                {
                    // The text goes through UrlHelper.ValidateFileOrUrl before being set on the
                    // data object.
                    propertyToEdit.SetValue(DataObject, UrlHelper.ValidateFileOrUrl((string)item!.Object!), null);
                }
                finally
                {
                    // Runs even if SetValue throws, passing whether the editor's text changed.
                    EndTransaction(control.Change);
                }
                return true;
            }
        }
        return false;
    }

    public override TriggerHyperlink Clone()
    {
        // Five arguments select the constructor that also takes the condition item.
        return (TriggerHyperlink)Activator.CreateInstance(GetType(), Trigger, ConditionItem!, PropertyName, Rectangle, Text)!;
    }
}
