/*
 * Imports a previously previewed question into the project. Initialization reads the replace flag
 * when the args are of the modified-question kind, then starts the base class generation with the
 * args. The base class calls GenerateAsyncCore, which fetches the stored AI response from the
 * question history by guid. It imports that response into the storyline context of the given
 * slides, and the history service is told afterwards that the question was generated.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Model.AI;
using ElbeLia.AI.Chat.Agents;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Args;
using ElbeLia.AI.Chat.Tools.ContentGenerators.Results;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using ElbeLia.AI.Properties;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateQuestion;

internal sealed class GenerateQuestionToolViewModel : ContentGenerationToolViewModelBase<GenerateQuestionToolArgs>, INeedsInitialization
{
    private readonly QuestionIterationHistoryService questionIterationHistoryService;
    private readonly GenerateQuestionToolResult toolResult;

    /// <summary>
    /// Set only from GenerateModifiedQuestionToolArgs; it is passed to the importer as its replace
    /// flag and stays false for other args.
    /// </summary>
    public bool Replace { get; set; }
    public override bool ShowBorder => false;
    public override string Title => string.Empty;
    protected override string GeneratingContentMessage => Resources.GeneratingAiQuestionMessage;
    protected override string GeneratedContentMessageFormatString => Resources.GeneratedAiQuestionMessageFormatString;

    public GenerateQuestionToolViewModel(
        JoinableTaskFactory jtf,
        IAiConnect aiConnect,
        IAiContentImporter contentImporter,
        ProjectModelHelper projectModelHelper,
        QuestionIterationHistoryService questionIterationHistoryService,
        GenerateQuestionToolResult toolResult,
        IChatMessageService chatMessageService,
        IStorylineContext storylineContext,
        IUndoGroup undoGroup
        )
        : base(jtf, aiConnect, contentImporter, projectModelHelper, chatMessageService, storylineContext, undoGroup)
    {
        this.questionIterationHistoryService = questionIterationHistoryService;
        this.toolResult = toolResult;
    }

    protected override async Task<IAiImportOperationResult> GenerateAsyncCore(GenerateQuestionToolArgs args, IList<Guid> slideGuids)
    {
        var data = questionIterationHistoryService.GetHistoryItem(args.QuestionIterationGuid);
        // A missing entry, or one built from an existing question with no response, passes null to
        // the importer.
        var result = await contentImporter.ImportQuestionsAsync(
            data?.ResponseChunk?.Response,
            contentImporter.GetStorylineContext(slideGuids),
            Replace)
            .ConfigureAwait(false);

        // Runs once the import returns, whatever its result.
        questionIterationHistoryService.NotifyQuestionGenerated();

        return result;
    }

    public void Initialize()
    {
        if (toolResult.Args is GenerateModifiedQuestionToolArgs args)
        {
            // Replace is set before generation starts so GenerateAsyncCore reads the right value.
            Replace = args.Replace;
        }

        StartGeneration(toolResult.Args);
    }
}
