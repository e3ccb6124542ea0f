/*
 * Pairs the analysis of the quiz sources with the generated questions, keyed by Distribution.
 */
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
internal sealed record QuizGenerationResult(QuizSourceAnalysis Analysis, Dictionary<Distribution, BaseQuestion[]> Questions);
