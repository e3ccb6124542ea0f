/*
 * Label for the alt-text controls. Both handlers are empty, so executing does nothing and updates
 * never change its enabled state.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonAccessibilityAltTextLabelCommand : RibbonAccessibilityCommandBase
{
    public override string Text => Resources.AltTextLabel;

    public override string ToolTipTitle => Resources.AltTextTooltip;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
    }
}
