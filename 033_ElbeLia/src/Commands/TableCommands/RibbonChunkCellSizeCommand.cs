namespace ElbeLia.Commands.TableCommands;

using Design.Commands.Ribbon;
using Storyline;

/// <summary>
/// Ribbon group label for the cell size controls.
/// </summary>
public sealed class RibbonChunkCellSizeCommand : RibbonChunkCommand
{
    internal RibbonChunkCellSizeCommand()
    {
    }

    public override string Text => Properties.Resources.CellSize;
}
