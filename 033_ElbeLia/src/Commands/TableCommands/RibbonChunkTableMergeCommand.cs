/*
 * Ribbon group heading for the merge controls; the internal constructor keeps creation inside this
 * assembly.
 */
namespace ElbeLia.Commands.TableCommands;

using Zaldaren.Design.Commands.Ribbon;
using ElbeLia;
using MessagePack;

public sealed class RibbonChunkTableMergeCommand : RibbonChunkCommand
{
    internal RibbonChunkTableMergeCommand()
    {
    }

    public override string Text => Properties.Resources.Merge;
}
