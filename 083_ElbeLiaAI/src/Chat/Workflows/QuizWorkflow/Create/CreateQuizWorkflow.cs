using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using Zaldaren.Undo;
using static ElbeLia.AI.Chat.ProjectModel.IQuestionService;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create;

/// <summary>
/// Writes quiz questions from the source content and puts them into the course: reads the
/// sources, has the generator write the questions of each distribution entry, and places them
/// where the destination says (adding a draw slide for a question bank that none draws from yet).
/// </summary>
internal sealed class CreateQuizWorkflow(
    QuizContextService quizContextService,
    IQuizQuestionGenerator questionGenerator,
    IQuestionService questionService)
{
    private readonly QuizMapper mapper = new();

    /// <summary>
    /// The questions placed, one failure for each question that could not be placed, where they
    /// went, and the draw slide when one was added or found.
    /// </summary>
    internal sealed record Result(
        IReadOnlyList<BaseQuestion> Questions,
        IReadOnlyList<QuizFailure> Failures,
        PlacementTargetDescription Target,
        string? PlacementNotice,
        DrawSlideResult? DrawSlide);

    public QuizContext GetSourceContext(IEnumerable<string> sourceIds) => quizContextService.GetContext(sourceIds);

    public async Task<Result> RunAsync(Models.CreateQuizWorkflowArgs args, IUndoGroup undoGroup, IProgress<ChatActivity>? activityReporter, CancellationToken cancellationToken)
    {
        var source = quizContextService.GetContext(args.SourceSlideIDs);
        var target = await questionService.DescribePlacementTargetAsync(args.Destination, cancellationToken).ConfigureAwait(true);

        var generation = await questionGenerator.GenerateAsync(
            source,
            args.Distribution,
            args.TotalQuestions,
            args.SpecialInstructions,
            [],
            activityReporter,
            cancellationToken).ConfigureAwait(true);

        // The matching and sequence variants are asked for by the entry's type, so the type is
        // put on each question before it is placed.
        var requested = new List<(BaseQuestion Question, QuestionRequestTypes Type)>();
        foreach (var distribution in args.Distribution)
        {
            foreach (var question in generation.Questions.TryGetValue(distribution, out var questions) ? questions ?? [] : [])
            {
                mapper.ApplyQuestionRequestType(question, distribution.Type);
                requested.Add((question, distribution.Type));
            }
        }

        var placement = await questionService.InsertQuestionsAsync(
            requested.Select(item => item.Question).ToList(),
            args.Destination,
            target,
            undoGroup,
            cancellationToken).ConfigureAwait(true);

        var failures = requested
            .Where(item => !placement.Questions.Contains(item.Question))
            .Select(item => new QuizFailure(item.Type, $"We could not create the {mapper.GetDisplayName(item.Type)} question from the selected source content. Try selecting a slide with more lesson content or choose a different question type."))
            .ToList();

        DrawSlideResult? drawSlide = null;
        if (args.Destination.Delivery == QuizDelivery.QuestionBank
            && !args.Destination.SkipDrawSlide
            && placement.Questions.FirstOrDefault()?.QuestionSlideId is { } firstQuestionSlideId)
        {
            drawSlide = await questionService.AddDrawSlideIfMissingAsync(firstQuestionSlideId, args.Destination, undoGroup, cancellationToken).ConfigureAwait(true);
        }

        return new Result(placement.Questions, failures, target, placement.PlacementNotice, drawSlide);
    }
}
