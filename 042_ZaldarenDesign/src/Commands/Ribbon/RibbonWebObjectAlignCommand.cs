/*
 * Align command for web objects that keeps the inherited align behavior and only supplies its own
 * image and label text.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectAlignCommand : RibbonAlignCommand
{
    private RibbonWebObjectAlignCommand() => Image = StockResources.GetSharedImage(StockImages.ObjectAlignLeftDown);

    public override string Text => Resources.Align;
}
