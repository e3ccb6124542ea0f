using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.Quiz;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using ElbeLia.AI.Properties;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools.Quizzes
{
    /// <summary>
    /// Applies edits to existing quiz questions, one row per question in the result. A
    /// whole-question edit that had to wait gets a button that applies it on its own.
    /// </summary>
    [Description("Edits existing quiz questions: question text, answer choices, correctness, feedback and points, or whole-question rewrites, type changes and deletes. Each edit names its question by QuestionSlideId.")]
    internal sealed class EditQuizTool(
        EditQuestionsWorkflow workflow,
        ProjectModelHelper projectModelHelper,
        IDeferredToolCallRegistry deferredToolCallRegistry,
        JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<EditQuizToolArgs>, ISupportUndo
    {
        public override ResponseType ResponseType => ResponseType.Generation;

        public string UndoActionName => Resources.QuizEditQuestionsTitle;

        protected override async Task<IToolResult> ExecuteAsync(string toolCallId, EditQuizToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
        {
            if (args?.Edits is not { Length: > 0 })
            {
                return ToolResult.Failure("At least one edit is required.");
            }

            await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
            var outcomes = await workflow.RunAsync(args.Edits, undoGroup, cancellationToken).ConfigureAwait(true);

            var items = EditQuizToolGroupedResult.CreateItems(
                outcomes,
                id => projectModelHelper.GetSlideFromId(id)?.Guid,
                RegisterDeferredEdit);
            var response = outcomes.Select(outcome => new
            {
                questionSlideId = outcome.Request.QuestionSlideId,
                edit = outcome.Request.GetType().Name,
                status = outcome.Status.ToString(),
                details = outcome.FailureDetails,
            }).ToArray();

            return outcomes.Any(outcome => outcome.Status is QuestionEditStatus.Applied or QuestionEditStatus.NoChange or QuestionEditStatus.Deferred or QuestionEditStatus.AlreadyTargetType)
                ? new EditQuizToolGroupedResult(outcomes[0].Request.QuestionSlideId, items, response)
                : ToolResult.FailureWithResponse(response);
        }

        /// <summary>
        /// Keeps a waiting edit so the user's button can apply it later as a call of this tool.
        /// </summary>
        private string RegisterDeferredEdit(EditRequest edit) =>
            deferredToolCallRegistry.Register(new DeferredToolCall(
                QuestionEditRequestHelper.GetApplyEditUserMessage(edit),
                nameof(EditQuizTool),
                JsonHelper.SerializeToJson(new EditQuizToolArgs { Edits = [edit] }) ?? string.Empty,
                new ChatActivity(ChatActivityKind.ExecutingTool, Resources.QuizEditQuestionsTitle)));
    }
}
