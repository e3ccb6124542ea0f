/*
 * Bring-forward command for web objects; the inherited command does the reordering, and this class
 * only sets the image and label.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectBringForward : RibbonBringForwardCommand
{
    public RibbonWebObjectBringForward() => Image = StockResources.GetSharedImage(StockImages.MovieOrderCommandImageMso);

    public override string Text => Resources.BringForward;
}
