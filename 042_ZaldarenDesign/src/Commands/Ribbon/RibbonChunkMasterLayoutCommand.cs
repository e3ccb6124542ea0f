/*
 * Master layout chunk with a private constructor and its own caption. Executing calls the base
 * chunk's OnExecute, whose body is empty.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents the master layout chunk command.
/// </summary>
public sealed class RibbonChunkMasterLayoutCommand : RibbonChunkCommand
{
    private RibbonChunkMasterLayoutCommand()
    {
    }
    public override string Text => Resources.MasterLayout;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
