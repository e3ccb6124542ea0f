/*
 * Ribbon command that raises the formatter's indent level by one as a single undo step. It is
 * enabled only while at least one indentable panel is selected.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class FormatTextPromoteCommand : RibbonFontBaseCommand
{
    internal FormatTextPromoteCommand()
    {
        // The image is cloned because the using declaration disposes the shared image on leaving
        // the constructor.
        using var image = StockResources.GetSharedImage(StockImages.FormatTextPromote);
        Image = image.Clone() as Image;
    }

    public override string Text => Properties.Resources.Promote;
    
    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Properties.Resources.Promote))
            UI.Ribbon.FormatterContext.IndentLevel = UI.Ribbon.FormatterContext.IndentLevel + 1;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Enabled = IndentableSelectedPanelCount > 0;
    }
}
