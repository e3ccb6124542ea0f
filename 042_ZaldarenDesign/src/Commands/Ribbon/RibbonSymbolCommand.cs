using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Inserts a symbol into the text being edited. It starts disabled and re-evaluates whenever the
/// formatter context changes.
/// </summary>
public class RibbonSymbolCommand : BaseCommand
{
    protected RibbonSymbolCommand()
    {
        Image = Resources.StockResources.GetSharedImage(StockImages.Symbolpng);
        Visible = true;
        Enabled = false;
        QuickAccessKey = "U";
        FormatterContext.Change += FormatterContext_Change;
    }

    public override string Text => Properties.Resources.Symbol;

    public override string? ToolTipTitle => Resources.Properties.Resources.SymbolToolTip;

    void FormatterContext_Change(object? sender, EventArgs e)
    {
        Update(null);
    }

    protected override void OnExecute(params object?[] values)
    {
        FormatterContext.InsertSymbol();
    }

    /// <summary>
    /// Enabled only in Edit view, and only when the formatter's text editor is the slide view's
    /// in-place editor. A selected shape with no active text editing does not count.
    /// </summary>
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = SlideView is not null &&
                  (ProjectProvider.View == ZaldarenView.Edit) &&
                  FormatterContext.TextEditor == SlideView.InplaceEditor;
    }

    /// <summary>
    /// Unsubscribes from the static Change event so this command is not kept alive by
    /// FormatterContext.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        FormatterContext.Change -= FormatterContext_Change;
    }
}
