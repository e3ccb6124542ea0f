/*
 * Offers a ribbon command that clears the hyperlink of the single selected shape as one undo step.
 * It is offered only while a slide is being edited and that shape's hyperlink is enabled.
 */
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Command = Zaldaren.Windows.Forms.CommandAttribute;

namespace Zaldaren.Design.Commands;

public sealed class RemoveHyperlinkCommand : BaseCommand
{
    internal RemoveHyperlinkCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Unlink_16x);
        Enabled = true;
    }

    public override string Text => Properties.Resources.RemoveHyperlinkCommandText;
    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        var shapes = UI.Ribbon.FormatterContext.Shapes;
        // Acts only when exactly one shape is selected; zero or several do nothing.
        if (shapes.Count == 1)
        {
            using var undo = UndoManager.BeginUndoGrouping(Properties.Resources.RemoveHyperlink);
            var hyperlink = shapes[0].Hyperlink;
            // The hyperlink is added to the undo group before Clear, so undo can bring it back.
            undo.Add(hyperlink);
            hyperlink.Clear();
        }
    }

    protected override void OnUpdate()
    {
        var shapes = UI.Ribbon.FormatterContext.Shapes;

        // shapes[0] is reached only after Count == 1 passes, through the && short-circuit.
        Visible = HasProject && EditingSlide && shapes.Count == 1 && shapes[0].Hyperlink.Enabled;
        Enabled = Visible;
    }
}
