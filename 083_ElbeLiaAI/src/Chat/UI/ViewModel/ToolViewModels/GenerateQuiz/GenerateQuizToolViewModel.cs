/*
 * View model for a quiz generation tool call. It starts generation from the tool result's
 * arguments once initialized, then exports question data for the chosen slides, asks the AI
 * service for questions, and imports them as a quiz.
 */
using System.Threading;
using Zaldaren.Model.AI;
using Zaldaren.Design.Ai;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Design.UI;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuiz;
internal sealed class GenerateQuizToolViewModel : ContentGenerationToolViewModelBase<GenerateQuizToolArgs>, INeedsInitialization
{
    private readonly GenerateQuizToolResult toolResult;

    public override bool ShowBorder => false;

    public override string Title => string.Empty;

    protected override string GeneratingContentMessage =>
        Resources.GeneratingAiQuizMessage;

    protected override string GeneratedContentMessageFormatString =>
        Resources.GeneratedAiQuizMessageFormatString;

    public GenerateQuizToolViewModel(JoinableTaskFactory jtf, IAiConnect aiConnect,
        IAiContentImporter contentImporter, ProjectModelHelper projectModelHelper,
        GenerateQuizToolResult toolResult, IChatMessageService chatMessageService,
        IStorylineContext storylineContext, IUndoGroup undoGroup)
        : base(jtf, aiConnect, contentImporter, projectModelHelper, chatMessageService, storylineContext, undoGroup)
    {
        this.toolResult = toolResult;
    }

    protected override async Task<IAiImportOperationResult> GenerateAsyncCore(GenerateQuizToolArgs args, 
        IList<Guid> slideGuids)
    {
        // The slide GUID list is copied into a new collection for the exporter, together with the
        // user's directions.
        var input = GetProjectExporter().GetQuestionsData([.. slideGuids], args.Directions);

        // When the importer rejects the inputs, its failure result is returned and the AI service
        // is never called.
        if (!contentImporter.CheckInputs(input, out var result))
            return result;

        // CancellationToken.None means this request cannot be cancelled from here;
        // ConfigureAwait(false) lets the rest run off the calling context.
        var response = await aiConnect.GetQuestionsAsync(input, CancellationToken.None).ConfigureAwait(false);

        // The first argument is true only for the QuestionBank quiz type.
        return await contentImporter.ImportQuizAsync(args.QuizType == QuizContentType.QuestionBank,
            response, 
            contentImporter.GetStorylineContext(slideGuids)).ConfigureAwait(false);
    }

    public void Initialize() => StartGeneration(toolResult.Args);
}
