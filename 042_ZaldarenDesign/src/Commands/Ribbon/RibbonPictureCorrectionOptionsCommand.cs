/*
 * Adds a ribbon button that opens the Format Shape tool on its picture page for the current
 * selection.
 */
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureCorrectionOptionsCommand : BaseCommand
{
    internal RibbonPictureCorrectionOptionsCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ImageColor_16x);
        Enabled = true;
    }

    public override string Text => Properties.Resources.PictureCorrectionOptions;

    public override string ToolTipTitle => Properties.Resources.PictureCorrectionOptionsToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        // Enabled only follows EditingSlide, so the slide and selection are checked again here
        // before the tool is opened.
        if (ProjectProvider.CurrentSlide != null && FormatterContext.Shapes.Count > 0)
        {
            FormatShape.Show(ToolType.Picture);
        }
    }

    protected override void OnUpdate()
    {
        // EditingSlide alone decides whether the button is enabled.
        Enabled = EditingSlide;
        Visible = true;
    }
}
