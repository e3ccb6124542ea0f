/*
 * A ribbon chunk that only supplies the View label.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.Properties;

internal sealed class RibbonChunkQuestionViewCommand : RibbonChunkCommand
{
    public override string Text => Resources.View;
}
