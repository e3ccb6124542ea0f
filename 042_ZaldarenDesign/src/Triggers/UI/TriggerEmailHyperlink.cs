/*
 * Edits an email trigger property like any text hyperlink, with its own undo label.
 */
using System.Drawing;

namespace Zaldaren.Design.Triggers.UI;

using Zaldaren.Design.Properties;

public sealed class TriggerEmailHyperlink : TriggerTextHyperlink
{
    public TriggerEmailHyperlink(ITriggerBase trigger, string propertyname, Rectangle rect, string text) : base(
        trigger, propertyname, rect, text)
    {
    }

    public TriggerEmailHyperlink(ITriggerBase trigger, ITriggerConditionItem item, string propertyname, Rectangle rect,
        string text) : base(trigger, propertyname, rect, text)
    {
        // The second constructor also ties the link to a condition item.
        ConditionItem = item;
    }

    /// <summary>
    /// Names the undo step for an email address change.
    /// </summary>
    protected override string UndoText => Resources.ChangeTriggerEmailToValue;
}
