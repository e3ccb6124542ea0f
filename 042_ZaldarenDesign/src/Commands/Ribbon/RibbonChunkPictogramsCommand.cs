/*
 * Button icons chunk with a map-pin image and quick-access key "I". Its tooltip title is blank,
 * and it keeps the base's empty execute and its visible, enabled update.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
#pragma warning disable VSTHRD200

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkPictogramsCommand : RibbonChunkCommand
{
    internal RibbonChunkPictogramsCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.MapPinSolid);
        QuickAccessKey = "I";
    }

    public override string Text => Resources.ButtonIcons;

    public override string ToolTipTitle => string.Empty;
}
