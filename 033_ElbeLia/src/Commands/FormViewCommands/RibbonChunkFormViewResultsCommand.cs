/*
 * A ribbon chunk that only supplies the Results label.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

internal sealed class RibbonChunkFormViewResultsCommand : RibbonChunkCommand
{
    public override string Text => Resources.Results;
}
