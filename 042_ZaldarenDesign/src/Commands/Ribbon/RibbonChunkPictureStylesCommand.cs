/*
 * Picture styles chunk with quick-access key "O" that opens the shape format window for the
 * current shapes.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkPictureStylesCommand : RibbonChunkCommand
{
    internal RibbonChunkPictureStylesCommand()
    {
        QuickAccessKey = "O";
    }
    public override string Text => Resources.PictureStyles;

    public override string ToolTipTitle => Resources.PictureStylesToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        // With no shapes in the formatter context there is nothing to format, so the window is not
        // opened.
        if(FormatterContext.Shapes.Count > 0)
        {
            FormatShape.Show();
        }
    }
}
