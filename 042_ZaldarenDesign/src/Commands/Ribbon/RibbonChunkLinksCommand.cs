/*
 * Links chunk that sets only its caption. Executing calls the base OnExecute, whose body is empty,
 * and the base update keeps it enabled.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents the links chunk command.
/// </summary>
public sealed class RibbonChunkLinksCommand : RibbonChunkCommand
{
    internal RibbonChunkLinksCommand()
    {
    }
    public override string Text => Resources.Links;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
