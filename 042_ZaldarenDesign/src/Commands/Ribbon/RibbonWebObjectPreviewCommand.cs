/*
 * Preview command for web objects that keeps the inherited movie preview behavior and changes only
 * the tooltip title.
 */
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Resources.Properties.Resources;

public sealed class RibbonWebObjectPreviewCommand : RibbonMoviePreviewCommand
{
    private RibbonWebObjectPreviewCommand() : base()
    {
    }

    public override string ToolTipTitle => Resources.WebObjectPreviewToolTip;
}
