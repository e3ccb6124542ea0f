/*
 * Generates a summary for the chosen slides and imports it into the project. Initialization starts
 * the base class generation with the tool args. The base class calls GenerateAsyncCore, which
 * exports summary request data for the slides and the user's directions and lets the importer
 * check it. It then calls the AI summary service and imports the response, on a blank slide or not
 * depending on the summary type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels.GenerateSummary;

internal sealed class GenerateSummaryToolViewModel : ContentGenerationToolViewModelBase<GenerateSummaryToolArgs>, INeedsInitialization
{
    private readonly GenerateSummaryToolResult toolResult;

    public override bool ShowBorder => false;
    public override string Title => string.Empty;
    protected override string GeneratingContentMessage => Resources.GeneratingAiSummaryMessage;
    protected override string GeneratedContentMessageFormatString => Resources.GeneratedAiSummaryMessageFormatString;

    public GenerateSummaryToolViewModel(
        JoinableTaskFactory jtf,
        IAiConnect aiConnect,
        IAiContentImporter contentImporter,
        ProjectModelHelper projectModelHelper,
        GenerateSummaryToolResult toolResult,
        IChatMessageService chatMessageService,
        IStorylineContext storylineContext,
        IUndoGroup undoGroup
        )
        : base(jtf, aiConnect, contentImporter, projectModelHelper, chatMessageService, storylineContext, undoGroup)
    {
        this.toolResult = toolResult;
    }

    protected override async Task<IAiImportOperationResult> GenerateAsyncCore(GenerateSummaryToolArgs args, IList<Guid> slideGuids)
    {
        var request = GetProjectExporter().GetSummaryData(slideGuids.ToArray(), args.Directions);
        // If the importer rejects the inputs, its result is returned and no AI call is made.
        if (!contentImporter.CheckInputs(request, out var result))
        {
            return result;
        }

        // The call cannot be cancelled from here.
        var summaryResponse = await aiConnect.GetSummaryAsync(request, System.Threading.CancellationToken.None).ConfigureAwait(false);
        return await contentImporter.ImportSummaryAsync(
            args.SummaryType == SummaryContentType.BlankSlide,
            summaryResponse,
            contentImporter.GetStorylineContext(slideGuids)).ConfigureAwait(false);
    }

    public void Initialize()
    {
        StartGeneration(toolResult.Args);
    }
}
