/*
 * Rotate command for web objects; the inherited command does the rotating, and this class only
 * sets the image and label.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectRotateCommand : RibbonRotateCommand
{
    private RibbonWebObjectRotateCommand() => Image = StockResources.GetSharedImage(StockImages.ObjectRotateRight);

    public override string Text => Resources.Rotate;
}
