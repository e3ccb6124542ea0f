/*
 * Ribbon group heading for the cell-size controls; the internal constructor keeps creation inside
 * this assembly.
 */
namespace ElbeLia.Commands.TableCommands;

using Zaldaren.Design.Commands.Ribbon;
using ElbeLia;
using MessagePack;

public sealed class RibbonChunkCellSizeCommand : RibbonChunkCommand
{
    internal RibbonChunkCellSizeCommand()
    {
    }

    public override string Text => Properties.Resources.CellSize;
}
