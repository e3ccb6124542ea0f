/*
 * Themes chunk that supplies only its caption. Executing calls the base OnExecute, which has an
 * empty body, and updates keep it enabled and visible.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents the themes chunk command.
/// </summary>
public sealed class RibbonChunkThemesCommand : RibbonChunkCommand
{
    internal RibbonChunkThemesCommand()
    {
    }
    public override string Text => Resources.Themes;

    protected override void OnExecute(params object[] values)
    {
        base.OnExecute();
    }
}
