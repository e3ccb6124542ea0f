/*
 * Full-screen view command with the stock full-screen image; OnUpdate keeps it enabled and visible
 * in every state.
 */
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

[CommandAttribute("FullScreen")]
public sealed class FullScreenCommand : BaseCommand
{
    internal FullScreenCommand() => Image = StockResources.GetSharedImage(StockImages.ViewFullScreen);

    public override string Text => Resources.FullScreenCommandText;

    public override string ToolTipTitle => Resources.FullScreenCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = true;
        // Visible copies Enabled, which was just set to true, so both are true after every update.
        Visible = Enabled;
    }
}
