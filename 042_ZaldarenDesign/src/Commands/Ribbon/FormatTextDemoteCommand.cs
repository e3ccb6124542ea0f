/*
 * Ribbon command that lowers the formatter's indent level by one inside a named undo group. It is
 * enabled only while at least one indentable panel is selected.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class FormatTextDemoteCommand : RibbonFontBaseCommand
{
    internal FormatTextDemoteCommand()
    {
        // The using declaration disposes the shared image when the constructor ends, so only the
        // clone is kept.
        using var image = StockResources.GetSharedImage(StockImages.FormatTextDemote);
        Image = image.Clone() as Image;
    }

    public override string Text => Properties.Resources.Demote;

    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Properties.Resources.Demote))
            UI.Ribbon.FormatterContext.IndentLevel = UI.Ribbon.FormatterContext.IndentLevel - 1;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = IndentableSelectedPanelCount > 0;
    }
}
