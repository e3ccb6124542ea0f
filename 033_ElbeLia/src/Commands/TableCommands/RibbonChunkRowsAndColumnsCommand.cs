/*
 * Ribbon group heading for the rows-and-columns controls; the internal constructor keeps creation
 * inside this assembly.
 */
namespace ElbeLia.Commands.TableCommands;

using Zaldaren.Design.Commands.Ribbon;
using ElbeLia;
using MessagePack;

public sealed class RibbonChunkRowsAndColumnsCommand : RibbonChunkCommand
{
    internal RibbonChunkRowsAndColumnsCommand()
    {
    }

    public override string Text => Properties.Resources.RowsAndColumns;
}
