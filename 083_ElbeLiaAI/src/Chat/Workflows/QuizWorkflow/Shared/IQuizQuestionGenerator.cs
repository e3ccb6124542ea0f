/*
 * Generates quiz questions from source content for a total count spread by the given
 * distributions, using special instructions, earlier questions passed in, and optional progress
 * reporting, with cancellation.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;

internal interface IQuizQuestionGenerator
{
   Task<QuizGenerationResult> GenerateAsync(
      QuizContext sourceContent,
      IReadOnlyCollection<Distribution> distributions,
      int totalQuestions,
      string specialInstructions,
      IReadOnlyCollection<BaseQuestion> previousQuestions,
      IProgress<ChatActivity>? activityReporter,
      CancellationToken cancellationToken);
}
