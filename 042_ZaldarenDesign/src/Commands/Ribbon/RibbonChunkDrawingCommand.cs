/*
 * Drawing chunk that opens the shape format window for the selection, from the ribbon or with
 * Ctrl+Enter. It is enabled only when the selection can be formatted outside source view.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;
using Zaldaren.Design.UI;

/// <summary>
/// Represents the drawing chunk command.
/// </summary>
public sealed class RibbonChunkDrawingCommand : RibbonChunkCommand
{
    private RibbonChunkDrawingCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.BoundingBox);
        QuickAccessKey = "O";
        Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.ShapeSelectionChanged;
        // The Control and Enter key flags are combined, then cast to the shortcut type.
        Shortcut = (Shortcut)(Keys.Control | Keys.Enter);
    }

    /// <summary>
    /// Gets the text associated with the command.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Resources.Drawing;

    public override string ToolTipTitle => Resources.RibbonChunkDrawingCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        // If no shapes are selected there is nothing to format, so the window stays closed.
        if(FormatterContext.Shapes.Count > 0)
        {
            FormatShape.Show();
        }
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Overwrites the base's Enabled value; Visible keeps the true value the base already set.
        Enabled = FormatShape.CanEnableFormatShapes(FormatterContext.Shapes) && View != ViewType.SourceView;
    }
}
