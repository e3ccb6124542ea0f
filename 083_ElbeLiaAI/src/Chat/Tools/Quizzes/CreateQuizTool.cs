using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Quiz;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using ElbeLia.AI.Properties;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;
using CreateQuizWorkflow = ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.CreateQuizWorkflow;

namespace ElbeLia.AI.Chat.Tools.Quizzes
{
    /// <summary>
    /// Writes quiz questions from the course's own content and adds them to the course. The
    /// destination is checked first; in plan mode that check is all it does.
    /// </summary>
    [Description("Creates quiz questions from course content and adds them to the course, as question slides in a scene or as questions in a question bank that a draw slide shows. SourceSlideIDs: the scenes, slides, layers or shapes to write the questions from. Distribution: which question types, and how many of each. Destination: how the questions are delivered and where they go. Call with PlanMode true first to check the parameters, then with PlanMode false to create the questions.")]
    internal sealed class CreateQuizTool(
        CreateQuizWorkflow workflow,
        IProjectProvider projectProvider,
        ProjectModelHelper projectModelHelper,
        JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<CreateQuizWorkflowArgs>, ISupportUndo
    {
        private readonly QuizMapper mapper = new();

        public override ResponseType ResponseType => ResponseType.Generation;

        public string UndoActionName => Resources.QuizCreateQuestionsTitle;

        protected override async Task<IToolResult> ExecuteAsync(string toolCallId, CreateQuizWorkflowArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
        {
            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

            if (projectProvider.Project is not IStory story)
            {
                return ToolResult.Failure("No project is open.");
            }

            if (args?.SourceSlideIDs is not { Length: > 0 } || args.Distribution is not { Length: > 0 })
            {
                return ToolResult.Failure("SourceSlideIDs and Distribution are required.");
            }

            if (ValidateDestination(story, args) is { } destinationError)
            {
                return ToolResult.Failure(destinationError);
            }

            if (args.PlanMode)
            {
                return ToolResult.Success(
                    new
                    {
                        sourceSlides = workflow.GetSourceContext(args.SourceSlideIDs).Slides.Length,
                        totalQuestions = args.TotalQuestions,
                        delivery = args.Destination.Delivery.ToString(),
                    },
                    "The parameters are valid. Call CreateQuizTool again with PlanMode false to create the questions.");
            }

            var result = await workflow.RunAsync(args, undoGroup, ActivityReporter, cancellationToken).ConfigureAwait(true);
            if (result.Questions.Count == 0)
            {
                return ToolResult.Failure(string.Join(Environment.NewLine, result.Failures.Select(failure => failure.Message).Distinct()));
            }

            var items = new List<IToolGroupedResultItem>();
            foreach (var question in result.Questions)
            {
                var slide = projectModelHelper.GetSlideFromId(question.QuestionSlideId);
                var sources = (question.SourceIds ?? [])
                    .Select(id => new ChatReference { UniqueKey = id, Name = projectModelHelper.GetGroupDisplayName(id) ?? projectModelHelper.GetSceneFromId(id)?.DisplayName })
                    .ToList();
                items.Add(new QuizQuestionResultItem(
                    isSuccess: true,
                    title: slide?.DisplayName ?? question.QuestionText,
                    description: QuizCreatedRowDetailBuilder.Build(mapper.GetLocalizedName(mapper.GetQuestionRequestType(question)), projectModelHelper, sources),
                    navTargetShapeId: slide?.Guid));
            }

            items.AddRange(result.Failures.Select(failure => new QuizQuestionResultItem(
                isSuccess: false,
                title: failure.QuestionType is { } type ? mapper.GetLocalizedName(type) : Resources.QuizQuestionTypeUnspecified,
                description: null,
                errorMessage: failure.Message)));

            var response = new
            {
                destination = result.Target.DisplayName,
                questions = result.Questions.Select(question => new { id = question.QuestionSlideId, questionText = question.QuestionText }).ToArray(),
                failures = result.Failures.Select(failure => failure.Message).ToArray(),
                drawSlide = result.DrawSlide is { } drawSlide ? new { id = drawSlide.SlideId, name = drawSlide.SlideName, sceneId = drawSlide.SceneId } : null,
                placementNotice = result.PlacementNotice,
            };
            return new CreateQuizToolGroupedResult(result.Questions[0].QuestionSlideId, items, response, result.Target.DisplayName);
        }

        /// <summary>
        /// The message for a destination that does not name a place for the questions; null when
        /// it does.
        /// </summary>
        private string? ValidateDestination(IStory story, CreateQuizWorkflowArgs args)
        {
            var destination = args.Destination;
            var targetId = destination?.TargetId?.Trim();
            if (destination is null || destination.Delivery == QuizDelivery.None)
            {
                return args.TotalQuestions == 1
                    ? ToolFailureMessages.CreateQuizSingleQuestionUsesQuestionSlides
                    : !string.IsNullOrEmpty(targetId)
                        ? ToolFailureMessages.CreateQuizLocationUsesQuestionSlides
                        : ToolFailureMessages.CreateQuizDeliveryRequired;
            }

            var banks = story.QuizManager.QuestionBanks;
            if (!string.IsNullOrWhiteSpace(destination.QuestionBankId))
            {
                if (destination.Delivery != QuizDelivery.QuestionBank)
                {
                    return ToolFailureMessages.CreateQuizQuestionBankIdNeedsQuestionBankDelivery;
                }

                if (!banks.Any(bank => SameId(bank.UniqueKey, destination.QuestionBankId)))
                {
                    return Format(ToolFailureMessages.CreateQuizQuestionBankNotFoundFormat, destination.QuestionBankId);
                }
            }

            if (string.IsNullOrEmpty(targetId))
            {
                return null;
            }

            if (banks.Any(bank => SameId(bank.UniqueKey, targetId)))
            {
                return Format(destination.Delivery == QuizDelivery.QuestionBank
                    ? ToolFailureMessages.CreateQuizDrawSlideTargetIsQuestionBankFormat
                    : ToolFailureMessages.CreateQuizTargetIsQuestionBankFormat, targetId);
            }

            if (banks.Any(bank => bank.Slides.Any(slide => SameId(slide.UniqueKey, targetId))))
            {
                return Format(ToolFailureMessages.CreateQuizTargetIsQuestionBankSlideFormat, targetId);
            }

            if (projectModelHelper.GetSlideBaseFromId(targetId) is { IsLayer: true } layer)
            {
                return string.Format(CultureInfo.InvariantCulture, ToolFailureMessages.CreateQuizTargetIsLayerFormat, targetId, layer.RootSlide?.UniqueKey);
            }

            return QuestionBankDrawSlides.TryFindLocation(story, targetId, out _, out _)
                ? null
                : Format(ToolFailureMessages.CreateQuizTargetNotFoundFormat, targetId);
        }

        private static bool SameId(string? a, string? b) => string.Equals(a, b?.Trim(), StringComparison.OrdinalIgnoreCase);

        private static string Format(string format, string? id) => string.Format(CultureInfo.InvariantCulture, format, id);
    }
}
