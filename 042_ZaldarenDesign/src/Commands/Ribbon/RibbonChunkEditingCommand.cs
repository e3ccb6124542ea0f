/*
 * Editing chunk with its own caption. Executing calls the base OnExecute with no values, and that
 * method's body is empty.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkEditingCommand : RibbonChunkCommand
{
    internal RibbonChunkEditingCommand()
    {
    }

    public override string Text => Resources.RibbonChunkEditingCommandText;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
