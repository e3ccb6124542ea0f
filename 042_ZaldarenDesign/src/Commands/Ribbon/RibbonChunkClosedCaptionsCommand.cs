using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonChunkClosedCaptionsCommand : RibbonChunkCommand
{
    public override string Text => Resources.ClosedCaptions;

    public RibbonChunkClosedCaptionsCommand()
    {
        Visible = true;
    }
}
