/*
 * Sets up a compress-pictures ribbon entry that starts hidden and has no action.
 */
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonPictureCompressCommand : BaseCommand
{
    internal RibbonPictureCompressCommand()
    {
        // With no project events and an empty OnUpdate, nothing in this command changes the hidden
        // state set just below.
        Events = ProjectEvent.None;
        Image = StockResources.GetSharedImage(StockImages.ImageCompress_16x);
        Visible = false;
    }

    public override string Text => Properties.Resources.CompressPictures;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // intentionally empty
    }

    protected override void OnUpdate()
    {
    }
}
