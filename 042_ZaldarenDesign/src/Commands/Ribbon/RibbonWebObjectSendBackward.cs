/*
 * Send-backward command for web objects; the inherited command does the reordering, and this class
 * only sets the image and label.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectSendBackward : RibbonSendBackwardCommand
{
    public RibbonWebObjectSendBackward() => Image = StockResources.GetSharedImage(StockImages.MovieOrderBackImageMso);

    public override string Text => Resources.SendBackward;
}
