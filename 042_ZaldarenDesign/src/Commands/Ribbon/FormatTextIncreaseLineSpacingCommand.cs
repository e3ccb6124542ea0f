/*
 * Ribbon command that raises the formatter's indent level by one inside a named undo group. Like
 * the promote and demote commands, it is enabled only while at least one indentable panel is
 * selected.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class FormatTextIncreaseLineSpacingCommand : RibbonFontBaseCommand
{
    internal FormatTextIncreaseLineSpacingCommand()
    {
        using var image = StockResources.GetSharedImage( StockImages.FormatTextLineSpacing);
        Image = image.Clone() as Image;
    }

    public override string Text => Properties.Resources.FormatTextIncreaseLineSpacing;

    protected override void OnExecute(params object[] values)
    {
        // The undo group closes when the using statement ends, so the indent change forms one undo
        // step.
        using (UndoManager.BeginUndoGrouping(Properties.Resources.Promote))
            UI.Ribbon.FormatterContext.IndentLevel = UI.Ribbon.FormatterContext.IndentLevel + 1;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = IndentableSelectedPanelCount > 0;
    }
}
