/*
 * Inverts the scene test, so this graded display chunk shows only in question bank scenes.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;

internal class RibbonChunkFormViewDisplayGradedQuestionBankCommand : RibbonChunkFormViewDisplayGradedCommand
{
    protected override bool IsProperSceneType => !base.IsProperSceneType;
}
