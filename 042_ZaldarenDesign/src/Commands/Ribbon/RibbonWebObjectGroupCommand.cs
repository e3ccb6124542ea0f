using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Group command for web objects; only the image and caption differ from the base.
/// </summary>
public sealed class RibbonWebObjectGroupCommand : RibbonGroupCommand
{
    private RibbonWebObjectGroupCommand() => Image = StockResources.GetSharedImage(StockImages.LayoutsTypeFrame);

    public override string Text => Resources.RibbonWebObjectGroupCommandText;
}
