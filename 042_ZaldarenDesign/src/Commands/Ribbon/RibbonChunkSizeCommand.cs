/*
 * Base size-and-position chunk that opens the size and position window for the selected shapes,
 * from the ribbon or with Ctrl+Shift+Enter.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents the "Size and Position" chunk command.
/// </summary>
public class RibbonChunkSizeCommand : RibbonChunkCommand
{
    protected RibbonChunkSizeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.FitToSlideMerge);
        QuickAccessKey = "SZ";
        Shortcut = (Shortcut)(Keys.Control | Keys.Shift | Keys.Enter);
    }

    /// <summary>
    /// Gets the text associated with this command.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Resources.SizeAndPosition;

    public override string ToolTipTitle => Resources.SizeToolTipTitle;

    /// <summary>
    /// Passes the formatter context's current shapes to the window without checking how many there
    /// are.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
        SizeAndPosition.Show(FormatterContext.Shapes);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Keeps the base result and adds the view condition, so a subclass that calls this gets
        // both, disabled in source view.
        Enabled = Enabled && View != ViewType.SourceView;
    }
}
