using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Requests;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Options;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using ChatMessage = Zaldaren.ThreeSixty.Model.AI.ChatMessage;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit;

/// <summary>
/// Applies the requested edits to the quiz questions, question by question: component edits
/// (text, choices, correctness, feedback, points) straight on the question, whole-question edits
/// (rewrite, type change, replacement) through the edit agent, deletes through the question
/// service. A whole-question edit sent together with component edits of the same question waits
/// (Deferred) until the user applies it on its own.
/// </summary>
internal sealed class EditQuestionsWorkflow(IQuestionService questionService, IChatClient chatClient, ProjectModelHelper projectModelHelper)
{
    private const string EditAgentResourceName = "ElbeLia.AI.Chat.Workflows.QuizWorkflow.Edit.Agents.EditQuestionAgent.yaml";

    private readonly QuizMapper mapper = new();

    /// <summary>
    /// What became of one edit request: its status, the question it was for (name and question
    /// text before the edit), the line that describes the change, and why it failed.
    /// </summary>
    internal sealed record QuestionEditOutcome(
        EditRequest Request,
        string? QuestionSlideName,
        string? QuestionStem,
        QuestionEditStatus Status,
        string? DisplayDescription,
        IReadOnlyList<string>? FailureDetails = null);

    public async Task<IReadOnlyList<QuestionEditOutcome>> RunAsync(IReadOnlyList<EditRequest> edits, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        var outcomes = new List<QuestionEditOutcome>();
        foreach (var group in (edits ?? []).Where(edit => edit is not null).GroupBy(edit => edit.QuestionSlideId?.Trim()))
        {
            outcomes.AddRange(await EditQuestionAsync(group.Key, group.ToList(), undoGroup, cancellationToken).ConfigureAwait(true));
        }

        return outcomes;
    }

    private async Task<IReadOnlyList<QuestionEditOutcome>> EditQuestionAsync(string? id, List<EditRequest> requests, IUndoGroup undoGroup, CancellationToken cancellationToken)
    {
        var question = string.IsNullOrEmpty(id) ? null : questionService.GetQuestion(id!);
        var name = projectModelHelper.GetSlideFromId(id)?.DisplayName;
        var stem = question?.QuestionText;
        QuestionEditOutcome Outcome(EditRequest request, QuestionEditStatus status, params string[] details) =>
            new(request, name, stem, status, mapper.GetRequestDescription(request), details.Length == 0 ? null : details);

        if (question is null)
        {
            return requests.Select(request => Outcome(request, QuestionEditStatus.NotFound)).ToList();
        }

        // Whole-question edits wait while component edits of the same question are applied; of
        // several whole-question edits, the first one runs.
        var exclusive = requests.Where(QuestionEditRequestHelper.IsExclusiveEdit).ToList();
        var component = requests.Except(exclusive).ToList();
        var outcomes = new List<QuestionEditOutcome>();
        var deferred = component.Count > 0 ? exclusive : exclusive.Skip(1).ToList();
        outcomes.AddRange(deferred.Select(request => Outcome(request, QuestionEditStatus.Deferred)));

        if (component.Count == 0)
        {
            var request = exclusive[0];
            outcomes.Insert(0, await ApplyExclusiveAsync(id!, question, request, undoGroup, Outcome, cancellationToken).ConfigureAwait(true));
            return outcomes;
        }

        var conflicts = QuestionEditRequestHelper.ValidateRequest(component, question, questionService.SupportsChoicePoints(id!));
        if (conflicts.Count > 0)
        {
            var messages = conflicts.Select(conflict => conflict.Message).ToArray();
            outcomes.InsertRange(0, component.Select(request => Outcome(request, QuestionEditStatus.SaveFailed, messages)));
            return outcomes;
        }

        var applied = new List<EditRequest>();
        var results = new List<QuestionEditOutcome>();
        foreach (var request in component)
        {
            var before = JsonHelper.SerializeToJson(question);
            if (!ApplyComponentEdit(question, request))
            {
                results.Add(Outcome(request, QuestionEditStatus.SaveFailed, $"This edit does not apply to a {mapper.GetDisplayName(mapper.GetQuestionRequestType(question))} question."));
            }
            else if (JsonHelper.SerializeToJson(question) == before)
            {
                results.Add(Outcome(request, QuestionEditStatus.NoChange));
            }
            else
            {
                applied.Add(request);
                results.Add(Outcome(request, QuestionEditStatus.Applied));
            }
        }

        if (applied.Count > 0 && !await questionService.UpdateQuestionAsync(question, id!, undoGroup, cancellationToken).ConfigureAwait(true))
        {
            results = results.Select(outcome => applied.Contains(outcome.Request) ? outcome with { Status = QuestionEditStatus.SaveFailed } : outcome).ToList();
        }

        outcomes.InsertRange(0, results);
        return outcomes;
    }

    private async Task<QuestionEditOutcome> ApplyExclusiveAsync(
        string id,
        BaseQuestion question,
        EditRequest request,
        IUndoGroup undoGroup,
        Func<EditRequest, QuestionEditStatus, string[], QuestionEditOutcome> outcome,
        CancellationToken cancellationToken)
    {
        if (request is DeleteQuestionArg)
        {
            return outcome(request, await questionService.RemoveQuestionAsync(id, undoGroup, cancellationToken).ConfigureAwait(true)
                ? QuestionEditStatus.Applied
                : QuestionEditStatus.DeleteFailed, []);
        }

        BaseQuestion? edited;
        if (request is ChangeQuestionTypeArg changeType)
        {
            if (changeType.TargetType == mapper.GetQuestionRequestType(question))
            {
                return outcome(request, QuestionEditStatus.AlreadyTargetType, []);
            }

            // Drag-and-drop and drop-down forms of one kind convert without a rewrite.
            edited = mapper.Convert(question, changeType.TargetType)
                     ?? await RewriteAsync(question, changeType.TargetType, changeType.Instructions, cancellationToken).ConfigureAwait(true);
        }
        else if (request is ReplaceQuestionArg replace)
        {
            edited = await RewriteAsync(question, replace.TargetType, replace.Instructions, cancellationToken).ConfigureAwait(true);
        }
        else
        {
            edited = await RewriteAsync(question, mapper.GetQuestionRequestType(question), (request as UpdateGenericArg)?.Prompt, cancellationToken).ConfigureAwait(true);
        }

        if (edited is null)
        {
            return outcome(request, QuestionEditStatus.SaveFailed, []);
        }

        return outcome(request, await questionService.UpdateQuestionAsync(edited, id, undoGroup, cancellationToken).ConfigureAwait(true)
            ? QuestionEditStatus.Applied
            : QuestionEditStatus.SaveFailed, []);
    }

    /// <summary>
    /// Has the edit agent (an embedded YAML resource) write the question anew as the requested
    /// type, following the instructions.
    /// </summary>
    private async Task<BaseQuestion?> RewriteAsync(BaseQuestion question, QuestionRequestTypes targetType, string? instructions, CancellationToken cancellationToken)
    {
        var agent = WorkflowAgent.LoadFromYaml(EditAgentResourceName)
                    ?? throw new KeyNotFoundException("Edit question agent not found in resources");
        ChatMessage[] messages =
        [
            ChatMessage.CreateSystemMessage(agent.Instructions),
            ChatMessage.CreateUserMessage($"Current question:{Environment.NewLine}{QuizContextService.SerializeToYaml(question)}"),
            ChatMessage.CreateUserMessage($"Rewrite it as a {mapper.GetDisplayName(targetType)} question. {instructions}")
        ];

        async Task<BaseQuestion?> Complete<T>() where T : BaseQuestion =>
            (await chatClient.CompleteAsync<QuestionEditLlmResult<T>>(messages, agent.Options, cancellationToken).ConfigureAwait(true)).Value?.Question;

        var edited = targetType switch
        {
            QuestionRequestTypes.Multiple_choice => await Complete<MultipleChoiceQuestion>().ConfigureAwait(true),
            QuestionRequestTypes.Multiple_response => await Complete<MultipleResponseQuestion>().ConfigureAwait(true),
            QuestionRequestTypes.Fill_in_the_blank => await Complete<FillInTheBlankQuestion>().ConfigureAwait(true),
            QuestionRequestTypes.Word_bank => await Complete<WordBankQuestion>().ConfigureAwait(true),
            QuestionRequestTypes.Matching_drag_drop or QuestionRequestTypes.Matching_drop_down => await Complete<MatchingQuestion>().ConfigureAwait(true),
            QuestionRequestTypes.Sequence_drag_drop or QuestionRequestTypes.Sequence_drop_down => await Complete<SequenceQuestion>().ConfigureAwait(true),
            QuestionRequestTypes.Numeric => await Complete<NumericQuestion>().ConfigureAwait(true),
            QuestionRequestTypes.True_false => await Complete<TrueFalseQuestion>().ConfigureAwait(true),
            _ => await Complete<BaseQuestion>().ConfigureAwait(true)
        };
        if (edited is not null)
        {
            mapper.ApplyQuestionRequestType(edited, targetType);
            edited.SourceIds ??= question.SourceIds;
        }

        return edited;
    }

    /// <summary>
    /// Applies one component edit to the question; false when the edit does not fit the
    /// question's options.
    /// </summary>
    private static bool ApplyComponentEdit(BaseQuestion question, EditRequest request)
    {
        var target = (request as TargetedEditRequest)?.TargetId;
        var option = question.Options.FirstOrDefault(candidate => candidate.Id == target);
        switch (request)
        {
            case UpdateQuestionTextArg text:
                question.QuestionText = text.Text;
                return true;
            case UpdateQuestionFeedbackArg feedback:
                question.CorrectFeedback = feedback.CorrectFeedback ?? question.CorrectFeedback;
                question.IncorrectFeedback = feedback.IncorrectFeedback ?? question.IncorrectFeedback;
                return true;
            case UpdateQuestionScoringArg scoring:
                question.CorrectPoints = scoring.CorrectPoints ?? question.CorrectPoints;
                question.IncorrectPoints = scoring.IncorrectPoints ?? question.IncorrectPoints;
                return true;
            case AddTextArg add:
                Option added = question is BaseQuestion<Choice>
                    ? new Choice { Text = add.Text, Correct = add.Correct }
                    : new TextOption { Text = add.Text };
                return question.InsertOption(Math.Min(Math.Max(add.Location ?? question.Options.Count, 0), question.Options.Count), added);
            case DeleteChoiceArg:
                return option is not null && question.RemoveOption(option);
            case UpdateTextArg update when option is TextOption textOption:
                textOption.Text = update.Text;
                return true;
            case ReorderChoiceArg reorder when option is not null:
                return question.RemoveOption(option)
                       && question.InsertOption(Math.Min(Math.Max(reorder.Location, 0), question.Options.Count), option);
            case UpdateCorrectnessArg correctness when option is Choice choice:
                // A question with one right answer keeps one: marking a choice correct clears the others.
                if (correctness.Correct && question is MultipleChoiceQuestion or TrueFalseQuestion)
                {
                    foreach (var other in question.Options.OfType<Choice>())
                    {
                        other.Correct = false;
                    }
                }

                choice.Correct = correctness.Correct;
                return true;
            case UpdateChoiceFeedbackArg choiceFeedback when option is Choice choice:
                choice.Feedback = choiceFeedback.Feedback;
                return true;
            case UpdatePointsArg points when option is Choice choice:
                choice.Points = points.Points;
                return true;
            default:
                return false;
        }
    }
}
