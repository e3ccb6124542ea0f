/*
 * Generates quiz questions from chosen slides with a chat model and saves each one into the
 * project. A shared history is built once from the agent instructions, any special instructions
 * and one serialized context message per source slide. For each distribution entry, a computed
 * number of questions is then requested one at a time, each with fresh messages listing what
 * earlier questions already used. Each validated question is saved through the question service,
 * and the parent ID from the first save is passed to later saves. Failures become user-facing
 * messages and the run continues, except when the caller's token cancels it.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using System;
using System.ComponentModel;
using System.Linq;
using ElbeLia.AI.Chat.Context;
using ElbeLia.AI.Chat.Context.Args;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model.AI;
using Zaldaren.Undo;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow;

internal class CreateQuizWorkflow(IContextProvider contextProvider, IChatClient chatClient, IQuestionService questionService)
{
	/// <summary>
	/// Returns successes and failure messages together, because a failed question never stops the
	/// loop, so callers must check both lists. The same undoGroup is passed to both save paths.
	/// </summary>
	public async Task<QuizResult> RunAsync(CreateQuizWorkflowArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken = default)
	{
		// The agent definition is an embedded YAML resource. Its instructions open the history,
		// and its options go to every completion.
		var agent = WorkflowAgent.LoadFromYaml("ElbeLia.AI.Chat.Workflows.QuizWorkflow.Agents.CreateQuestionAgent.yaml");
		if (agent is null)
			throw new KeyNotFoundException("Create Quiz agent not found in resources");

		// generate the source content history once
		var quizHistory = new List<ChatMessage>(1) { ChatMessage.CreateSystemMessage(agent.Instructions) };

		// Special instructions cover the whole quiz, so they go into the shared history once
		// rather than into each question prompt.
		if (!string.IsNullOrEmpty(args.SpecialInstructions))
			quizHistory.Add(ChatMessage.CreateSystemMessage("While generating the quiz please keep this special instruction in mind for all questions: " + args.SpecialInstructions));

		var contextArgs = new SlideBaseContextArgs
		{
			SlideLayers = true,
			ShapeContextArgs = new ShapeContextArgs { Text = true, JsonText = false }
		};

		// Adds one user message per source slide. With no slide IDs, the model receives only
		// instructions.
		foreach (var sourceSlideID in args.SourceSlideIDs)
		{
			var slideContext = contextProvider.GetSlideBaseContext(sourceSlideID, contextArgs);
			var sourceMessage = ChatMessage.CreateUserMessage($"Source content for {slideContext.DisplayName}:\n{JsonHelper.SerializeToJson(slideContext)}");
			quizHistory.Add(sourceMessage);
		}

		var generatedQuestions = new List<BaseQuestion>();
		var failures = new List<string>();

		// This is declared outside the loops because Complete captures it and reads whatever value
		// it holds at each call.
		ChatMessage[] questionHistory = [];

		// Capture the parent ID after the first generation so later questions reuse it
		string? parentId = null;

		foreach (var quizType in args.Distribution)
		{
			// The count is computed from the whole distribution each time. A result of zero or
			// less skips this entry.
			var amount = NormalizeDistributionAmount(args.Distribution, quizType, args.TotalQuestions);

			var specialMessage = string.Empty;
			if (!string.IsNullOrEmpty(quizType.Notes))
				specialMessage = ". The following rules apply to this question '" + quizType.Notes + "'";

			// Loops the number amount the request needs
			for (var i = 0; i < amount; i++)
			{
				// Failed attempts are counted too, so numbering moves past them. For example, 2
				// successes and 1 failure make this question 4.
				var questionNumber = generatedQuestions.Count + failures.Count + 1;

				try
				{
					// Reset to empty for each question
					questionHistory = [];

					// Build conversation: new and used concepts
					if (generatedQuestions.Any())
					{
						// This is only added once a question has succeeded. Failed attempts add
						// nothing to the concepts, texts or shape IDs that the model is told to
						// avoid.
						var allUsedConcepts = JsonHelper.SerializeToJson(new QuestionHistory
						{
							UsedConcepts = generatedQuestions.SelectMany(x => x.QuestionTopic ?? ([])).Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList(),
							UsedQuestionTexts = generatedQuestions.Select(x => x.QuestionText).Distinct().ToList(),
							UsedSourceShapeIds = generatedQuestions.SelectMany(x => x.SourceShapeIds ?? ([])).Distinct().ToList()
						});

						questionHistory = [ChatMessage.CreateSystemMessage(allUsedConcepts)];
					}

					// Specific message for each question
					questionHistory = [.. questionHistory, ChatMessage.CreateUserMessage($"Please create a unique {quizType.Type} question. You are generating question number {questionNumber} of {args.TotalQuestions} total questions. " + "You MUST NOT create a question covering any concept in usedConcepts. Choose a completely different part of the source material" + specialMessage + ".")];

					// The requested type selects the structured response type. Both matching
					// variants share MatchingQuestion, both sequence variants share
					// SequenceQuestion, and Any asks for the base type.
					var response = quizType.Type switch
					{
						QuestionRequestTypes.Multiple_choice => await Complete<MultipleChoiceQuestion>().ConfigureAwait(false),
						QuestionRequestTypes.Multiple_response => await Complete<MultipleResponseQuestion>().ConfigureAwait(false),
						QuestionRequestTypes.Fill_in_the_blank => await Complete<FillInTheBlankQuestion>().ConfigureAwait(false),
						QuestionRequestTypes.Word_bank => await Complete<WordBankQuestion>().ConfigureAwait(false),
						QuestionRequestTypes.Matching_drag_drop or QuestionRequestTypes.Matching_drop_down => await Complete<MatchingQuestion>().ConfigureAwait(false),
						QuestionRequestTypes.Sequence_drag_drop or QuestionRequestTypes.Sequence_drop_down => await Complete<SequenceQuestion>().ConfigureAwait(false),
						QuestionRequestTypes.Numeric => await Complete<NumericQuestion>().ConfigureAwait(false),
						QuestionRequestTypes.True_false => await Complete<TrueFalseQuestion>().ConfigureAwait(false),
						QuestionRequestTypes.Any => await Complete<BaseQuestion>().ConfigureAwait(false),
						_ => throw new NotSupportedException($"Unsupported question type: {quizType.Type}")
					};

					if (response is null)
						throw new InvalidOperationException("Question generation returned no question.");

					// The drop-down flag is overwritten from the requested variant, whatever the
					// model returned.
					if (response is MatchingQuestion matching && quizType.Type is QuestionRequestTypes.Matching_drag_drop or QuestionRequestTypes.Matching_drop_down)
						matching.Drop_down = quizType.Type == QuestionRequestTypes.Matching_drop_down;

					if (response is SequenceQuestion sequence && quizType.Type is QuestionRequestTypes.Sequence_drag_drop or QuestionRequestTypes.Sequence_drop_down)
						sequence.Drop_down = quizType.Type == QuestionRequestTypes.Sequence_drop_down;

					// A question missing its text, source shapes or options is counted as a
					// failure and is never saved.
					if (string.IsNullOrWhiteSpace(response.QuestionText) || response.SourceShapeIds is not { Length: > 0 } || response.Options.Count == 0)
						throw new InvalidOperationException("Question generation returned an incomplete question.");

					string? questionId = null;
					// Any other location, including null, leaves questionId null, so the question
					// is recorded as a failure below.
					if (args.QuizSaveLocation == QuizSaveLocations.NewSlide)
						questionId = await questionService.AppendToSceneAsync(response, parentId, undoGroup, cancellationToken).ConfigureAwait(false);
					else if (args.QuizSaveLocation == QuizSaveLocations.QuestionBank)
						questionId = await questionService.AppendToQuestionBankAsync(response, parentId, undoGroup, cancellationToken).ConfigureAwait(false);

					if (questionId is null)
						throw new InvalidOperationException("Question could not be added to the project.");

					generatedQuestions.Add(response);

					// Only the first saved question sets parentId. Every later save receives that
					// value.
					if (parentId is null)
						parentId = questionService.GetQuestionParentId(questionId);
				}
				catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
				{
					throw;
				}
				catch
				{
					// Any exception except cancellation of this call's token ends here, including
					// cancellations raised by other tokens. The type is mapped to a readable name
					// for the message.
					var typeName = quizType.Type switch
					{
						QuestionRequestTypes.Multiple_choice => "multiple-choice",
						QuestionRequestTypes.Multiple_response => "multiple-response",
						QuestionRequestTypes.Fill_in_the_blank => "fill-in-the-blank",
						QuestionRequestTypes.Word_bank => "word bank",
						QuestionRequestTypes.True_false => "true/false",
						QuestionRequestTypes.Matching_drag_drop => "matching drag-and-drop",
						QuestionRequestTypes.Matching_drop_down => "matching drop-down",
						QuestionRequestTypes.Sequence_drag_drop => "sequence drag-and-drop",
						QuestionRequestTypes.Sequence_drop_down => "sequence drop-down",
						QuestionRequestTypes.Any => "requested",
						_ => quizType.Type.ToString().ToLowerInvariant()
					};

					failures.Add($"We could not create the {typeName} question from the selected source content. Try selecting a slide with more lesson content or choose a different question type.");
				}
			}
		}

		return new QuizResult(generatedQuestions, failures);

		// Sends the shared history followed by this question's messages, and returns the typed
		// result as BaseQuestion so that all switch arms share one type.
		async Task<BaseQuestion> Complete<T>() where T : BaseQuestion
		{
			var response = await chatClient.CompleteAsync<T>([.. quizHistory, .. questionHistory], agent.Options, cancellationToken).ConfigureAwait(false);
			return response.Value;
		}
	}

	/// <summary>
	/// Turns an Amount string into a count. Fixed numbers are used as given, a percentage applies
	/// to what fixed numbers leave, and '*' entries split what fixed numbers and percentages leave.
	/// For example, a total of 7 with '2' and two '*' entries leaves 5; 5/2 gives 2 each, and the
	/// first '*' entry gets 1 more.
	/// </summary>
	private static int NormalizeDistributionAmount(Distribution[] allDistribution, Distribution current, int totalQuestions)
	{
		// These are the types that have actual numbers and is already scaled
		var numberTotals = allDistribution
			.Select(x => x.Amount)
			.Where(x => !x.EndsWith('%') && x != "*")
			.Select(x => int.Parse(x));

		// Percent totals to contribute to the total needed
		var rawPercentages = allDistribution
			.Select(x => x.Amount)
			.Where(x => x.EndsWith('%'))
			.Select(x => int.Parse(x.TrimEnd('%')));

		var askTypeCount = allDistribution.Count(x => x.Amount == "*");

		if (current.Amount.Contains('%'))
		{
			var currentPercent = int.Parse(current.Amount.TrimEnd('%')); // assume it is convertable
			var totalNumbersUsedByNumberTotals = numberTotals.Sum();

			var percentUseOfRest = (float)currentPercent / 100;
			var questionsLeftForPercentage = totalQuestions - totalNumbersUsedByNumberTotals;
			// The cast truncates, so 9 remaining at 50% gives 4, not 5.
			var percentOfUse = (int)(questionsLeftForPercentage * percentUseOfRest);

			return percentOfUse;
		}

		if (current.Amount == "*")
		{
			var totalNumbersUsedByNumberTotals = numberTotals.Sum();
			var totalPercentageUsedByLeftOver = rawPercentages.Sum() / 100.0f; // no * allowed, already validated
			// For example, a total of 10 with fixed 2 and 50% in percentages gives (10-2)*(1-0.5)
			// = 4, which is shared among the '*' entries.
			var totalAmount = (int)((totalQuestions - totalNumbersUsedByNumberTotals) * (1.0f - totalPercentageUsedByLeftOver));

			// Add the mod to the first question gotten in loop
			var modAmount = ReferenceEquals(allDistribution.First(x => x.Amount == "*"), current) ? totalAmount % askTypeCount : 0;

			// Only the first '*' entry, matched by reference, receives the remainder totalAmount %
			// askTypeCount.
			return (totalAmount / askTypeCount) + modAmount;
		}

		// Any other Amount must parse as an integer, otherwise int.Parse throws.
		return int.Parse(current.Amount);
	}

	/// <summary>
	/// This is serialized to JSON and sent as a system message before each later question. The
	/// prompt's mention of usedConcepts points at its contents.
	/// </summary>
	private sealed class QuestionHistory
	{
		[Description("Unique topics and concepts covered by already-generated questions")]
		public required List<string> UsedConcepts { get; init; }

		[Description("Exact question texts already used — do not repeat these verbatim")]
		public required List<string> UsedQuestionTexts { get; init; }

		[Description("Shape IDs that have already been used as source material")]
		public required List<string> UsedSourceShapeIds { get; init; }
	}
}
