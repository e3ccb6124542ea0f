/*
 * Group command for web objects that keeps the inherited grouping behavior and only supplies its
 * own image and label text.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectGroupCommand : RibbonGroupCommand
{
    private RibbonWebObjectGroupCommand() => Image = StockResources.GetSharedImage(StockImages.LayoutsTypeFrame);

    public override string Text => Resources.RibbonWebObjectGroupCommandText;
}
