/*
 * "More options" entry for text direction. It behaves exactly like the text alignment options
 * command: it opens the format shape dialog on the text box page when there is a current slide and
 * at least one formatter shape.
 */
using Zaldaren.Design.Toolbox;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTextDirectionOptionsCommand : BaseCommand
{
    internal RibbonTextDirectionOptionsCommand()
    {
        Image = Resources.StockResources.GetSharedImage(StockImages.RBT);
        Enabled = true;
    }

    public override string Text => Zaldaren.Design.Properties.Resources.MoreOptionsDotDotDot;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.MoreOptions;

    protected override void OnExecute(params object?[] values)
    {
        if ((ProjectProvider.CurrentSlide != null) && (Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes.Count > 0))
        {
            // The text box page is used here, just as in the alignment options command.
            FormatShape.Show(ToolType.TextBox);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = EditingSlide;
        Visible = true;
    }
}
