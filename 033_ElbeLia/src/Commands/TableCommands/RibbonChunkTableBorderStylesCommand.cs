/*
 * Ribbon group heading for table border styles; the internal constructor keeps creation inside
 * this assembly.
 */
namespace ElbeLia.Commands.TableCommands;

using Zaldaren.Design.Commands.Ribbon;
using Properties;

public sealed class RibbonChunkTableBorderStylesCommand : RibbonChunkCommand
{
    internal RibbonChunkTableBorderStylesCommand()
    {
        
    }
    public override string Text => Resources.RibbonChunkTableBorderStylesCommand;
}
