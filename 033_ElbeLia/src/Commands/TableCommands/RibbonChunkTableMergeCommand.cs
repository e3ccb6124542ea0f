namespace ElbeLia.Commands.TableCommands;

using Design.Commands.Ribbon;
using Storyline;

/// <summary>
/// Ribbon group label for the merge controls.
/// </summary>
public sealed class RibbonChunkTableMergeCommand : RibbonChunkCommand
{
    internal RibbonChunkTableMergeCommand()
    {
    }

    public override string Text => Properties.Resources.Merge;
}
