/*
 * Inverts the scene test, so this survey display chunk shows only in question bank scenes.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;

internal class RibbonChunkFormViewDisplaySurveyQuestionBankCommand : RibbonChunkFormViewDisplaySurveyCommand
{
    protected override bool IsProperSceneType => !base.IsProperSceneType;
}
