/*
 * Spelling chunk that is kept hidden. The constructor hides it, and each update hides it again
 * after the base rule has made it visible.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkProofingCommand : RibbonChunkCommand
{
    internal RibbonChunkProofingCommand()
    {
        Visible = false;
    }
    public override string Text => Resources.SpellingText;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        Visible = false;
    }
}
