/*
 * "More options" entry for text alignment. It opens the format shape dialog on the text box page.
 * It is enabled while a slide is being edited, and it acts only when there is a current slide and
 * the formatter holds at least one shape.
 */
using Zaldaren.Design.Toolbox;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTextAlignOptionsCommand : BaseCommand
{
    internal RibbonTextAlignOptionsCommand()
    {
        Image = Resources.StockResources.GetSharedImage(StockImages.MediaSettingsDotpng);
        Enabled = true;
    }

    public override string Text => Zaldaren.Design.Properties.Resources.MoreOptionsDotDotDot;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.MoreOptions;

    protected override void OnExecute(params object?[] values)
    {
        // When there is no current slide or no formatter shape, executing the command does
        // nothing, even while it is enabled.
        if ((ProjectProvider.CurrentSlide != null) && (Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes.Count > 0))
        {
            FormatShape.Show(ToolType.TextBox);
        }
    }

    protected override void OnUpdate()
    {
        Enabled = EditingSlide;
        Visible = true;
    }
}
