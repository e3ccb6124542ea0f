using System;
using System.Drawing;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// The "add trigger" link under a group of the triggers list: it opens the new trigger wizard for
/// the group's provider (the slide, layer or object).
/// </summary>
public sealed class NewTriggerHyperLink : TriggerHyperlink
{
    public NewTriggerHyperLink(ITriggerBase trigger, Rectangle rect, string text, ITriggerProvider provider)
        : base(trigger, string.Empty, rect, text)
    {
        Provider = provider;
    }

    public ITriggerProvider Provider { get; }

    public override Type TriggerControlType => null;

    public override void Edit(ITriggerControl control)
    {
        if (Provider != null)
        {
            TriggerWizard.ShowNewTriggerWizard(Provider);
        }
    }

    public override TriggerHyperlink Clone()
    {
        return new NewTriggerHyperLink(Trigger, Rectangle, Text, Provider);
    }
}
