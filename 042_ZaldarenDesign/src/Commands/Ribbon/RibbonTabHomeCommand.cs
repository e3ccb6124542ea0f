/*
 * Home ribbon tab with access key "H" and an explicitly empty tooltip.
 */
using Zaldaren.Resources;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabHomeCommand : RibbonTabBaseCommand
{
    internal RibbonTabHomeCommand()
    {
        QuickAccessKey = "H";
    }

    public override string Text => Properties.Resources.RibbonTabHomeCommandText;

    public override string? ToolTipTitle => string.Empty;
}
