/*
 * Closed-captions chunk that starts visible. After an update, the base rule sets Enabled to true
 * and copies it into Visible.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonChunkClosedCaptionsCommand : RibbonChunkCommand
{
    public override string Text => Resources.ClosedCaptions;

    public RibbonChunkClosedCaptionsCommand()
    {
        Visible = true;
    }
}
