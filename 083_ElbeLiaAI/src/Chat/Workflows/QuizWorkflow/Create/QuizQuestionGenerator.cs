/*
 * Generates quiz questions from slide content in two chat-model calls. A source-analysis agent
 * first reads the serialized slides and returns a QuizSourceAnalysis. A question-creation agent
 * then gets its own instructions, any special instructions, any earlier questions, the
 * distribution, the source and the analysis exchange, and returns questions keyed by distribution
 * Id. Before that second call, the response schema is rewritten so the model must return one
 * exactly sized array per distribution entry. Both agents are loaded by resource name on every
 * call, and each model call runs inside its own token-usage scope.
 */
using System.Linq;
using System.Text.Json.Nodes;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Models;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared;
using ElbeLia.AI.Chat.Workflows.QuizWorkflow.Shared.Questions;
using ElbeLia.AI.Properties;
using Zaldaren.ThreeSixty.Model.AI;
using ILogger = Serilog.ILogger;
using ChatMessage = Zaldaren.ThreeSixty.Model.AI.ChatMessage;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create;

internal sealed class QuizQuestionGenerator : IQuizQuestionGenerator
{
    /// <summary>
    /// These resource names are passed to WorkflowAgent.LoadFromYaml, and GenerateAsync turns a
    /// null result into a KeyNotFoundException.
    /// </summary>
    private const string CreateQuestionAgentResourceName =
        "ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Agents.CreateQuestionAgent.yaml";

    private const string SourceAnalysisAgentResourceName =
        "ElbeLia.AI.Chat.Workflows.QuizWorkflow.Create.Agents.SourceAnalysisAgent.yaml";

    private readonly IChatClient chatClient;
    /// <summary>
    /// This field is only used while the schema is rewritten, to map a question type to its
    /// discriminator and to work out each entry's question count.
    /// </summary>
    private readonly QuizMapper mapper = new();
    private readonly ILogger logger;
    private readonly TokenUsageRecorder tokenUsageRecorder;

    public QuizQuestionGenerator(IChatClient chatClient, ILogger logger, TokenUsageRecorder tokenUsageRecorder)
    {
        this.chatClient = chatClient;
        this.logger = logger.ForContext<QuizQuestionGenerator>();
        this.tokenUsageRecorder = tokenUsageRecorder;
    }

    public async Task<QuizGenerationResult> GenerateAsync(QuizContext sourceContent,
        IReadOnlyCollection<Distribution> distributions, int totalQuestions, string specialInstructions, IReadOnlyCollection<BaseQuestion>? previousQuestions,
        IProgress<ChatActivity>? activityReporter, CancellationToken cancellationToken)
    {
        // A null context, null Slides or zero slides all fail this pattern, so the method throws
        // before it loads any agent or calls the model.
        if (sourceContent?.Slides is not { Length: > 0 })
            throw new InvalidOperationException("Quiz question generation requires source content.");

        if (distributions is null || distributions.Count == 0)
            throw new InvalidOperationException("Quiz question generation requires a distribution.");

        var analysisAgent = WorkflowAgent.LoadFromYaml(SourceAnalysisAgentResourceName)
                            ?? throw new KeyNotFoundException("Source analysis agent not found in resources");
        var createAgent = WorkflowAgent.LoadFromYaml(CreateQuestionAgentResourceName)
                          ?? throw new KeyNotFoundException("Create Quiz agent not found in resources");

        var requestMessages = new List<ChatMessage>();
        // Instructions that are empty or only whitespace are skipped, so no empty system message
        // is sent.
        if (!string.IsNullOrWhiteSpace(specialInstructions))
        {
            requestMessages.Add(
                ChatMessage.CreateSystemMessage(
                    "While generating the quiz please keep this special instruction in mind for all questions: " + specialInstructions));
        }

        // Earlier questions are sent as YAML so the model can avoid repeating them; if they are
        // null or empty, no message is added.
        if (previousQuestions is { Count: > 0 })
        {
            requestMessages.Add(ChatMessage.CreateSystemMessage(
                $"Previously generated questions that must not be repeated:{Environment.NewLine}" +
                QuizContextService.SerializeToYaml(previousQuestions)));
        }

        // requestMessages is only sent in the draft call; the analysis call sees nothing but its
        // own instructions and the source.
        requestMessages.Add(ChatMessage.CreateUserMessage($"Requested quiz distribution:{Environment.NewLine}{QuizContextService.SerializeToYaml(distributions)}{Environment.NewLine}Total questions: {totalQuestions}"));
        requestMessages.Add(ChatMessage.CreateUserMessage($"Source content in original order:{Environment.NewLine}" +
                                                          QuizContextService.SerializeForQuizCreation(sourceContent)));
        
        logger.Debug("Quiz draft generation input; SourceContentYaml={SourceContentYaml}; Distribution={@Distribution}; RequestedQuestionCount={RequestedQuestionCount}; SpecialInstructions={SpecialInstructions}; PreviousQuestionCount={PreviousQuestionCount}",
            QuizContextService.SerializeForQuizCreation(sourceContent),
            distributions,
            totalQuestions,
            specialInstructions,
            previousQuestions?.Count ?? 0);

        var analysisMessages = new[]
        {
            ChatMessage.CreateSystemMessage(analysisAgent.Instructions),
            ChatMessage.CreateUserMessage($"Source content in original order:{Environment.NewLine}" +
                                          QuizContextService.SerializeForQuizCreation(sourceContent))
        };

        activityReporter?.Report(new ChatActivity(
            ChatActivityKind.ExecutingTool,
            Resources.AiChatActivityAnalyzingSourceMaterial));

        ChatResponse<QuizSourceAnalysis> analysisResult;
        using (tokenUsageRecorder.Begin("Quiz.Create.Analysis"))
        {
            analysisResult = await chatClient.CompleteAsync<QuizSourceAnalysis>(
                        analysisMessages,
                        analysisAgent.Options,
                        cancellationToken)
                    .ConfigureAwait(false);
        }

        // If Value is null, the method stops here and no question generation is attempted.
        var analysis = analysisResult.Value
                       ?? throw new InvalidOperationException("Quiz source analysis returned no response.");
        logger.Debug("Quiz source analysis output; Analysis={@Analysis}", analysis);

        // The order matters: creation instructions come first, then the request messages, then the
        // analysis exchange, and last the prompt that makes the analysis binding.
        var messages = new List<ChatMessage>
        {
            ChatMessage.CreateSystemMessage(createAgent.Instructions),
        };
        messages.AddRange(requestMessages);
        // NewMessages from the analysis call bring its output into this conversation, so the draft
        // model sees the analysis as earlier context.
        messages.AddRange(analysisResult.NewMessages);
        messages.Add(ChatMessage.CreateUserMessage(
            "Using the source analysis above as binding planning context, create the quiz now."));

        activityReporter?.Report(new ChatActivity(
            ChatActivityKind.ExecutingTool,
            Resources.AiChatActivityGeneratingQuizQuestions));
        ChatResponse<Dictionary<Guid, BaseQuestion[]>> result;
        using (tokenUsageRecorder.Begin("Quiz.Create.Draft"))
        {
            // The callback receives the response schema built for Dictionary<Guid, BaseQuestion[]>
            // and reshapes it through ModifyGenerationSchema, using this call's distributions and
            // total.
            result = await chatClient.CompleteAsync<Dictionary<Guid, BaseQuestion[]>>(messages,
                        createAgent.Options,
                        cancellationToken,
                        schema =>
                        {
                            ModifyGenerationSchema(schema, distributions, totalQuestions);
                        })
                    .ConfigureAwait(false);
        }

        var questions = result.Value ?? throw new InvalidOperationException("Quiz question generation returned no questions.");

        // Each distribution maps to the array stored under its Id. The Dictionary indexer throws
        // KeyNotFoundException if an Id is missing from the response, and any keys that match no
        // distribution are dropped.
        var returnByDistribution = distributions
            .ToDictionary(distribution => distribution,
                distribution => questions[distribution.Id]);

        logger.Debug("Quiz draft generation output; DraftQuizYaml={DraftQuizYaml}",
            QuizContextService.SerializeToYaml(returnByDistribution));
        return new QuizGenerationResult(analysis, returnByDistribution);
    }

    /// <summary>
    /// Turns a dictionary schema, where any key maps to an array of questions, into an object with
    /// one required property per distribution Id, each fixed to that entry's question type and
    /// count. It throws unless additionalProperties.items is an object.
    /// </summary>
    private void ModifyGenerationSchema(JsonObject responseSchema, IReadOnlyCollection<Distribution> distributions,
        int totalQuestions)
    {
        if (responseSchema["additionalProperties"] is not JsonObject itemSchemaSource ||
            itemSchemaSource["items"] is not JsonObject questionsSchemaSource)
            throw new InvalidOperationException("The generated response schema has an unexpected structure.");

        // The clone keeps the question schema alive after responseSchema is cleared at the end. A
        // System.Text.Json node can have only one parent, so each property below also gets its own
        // clone.
        var questionsSchema = (JsonObject)questionsSchemaSource.DeepClone();
        var properties = new JsonObject();
        var required = new JsonArray();

        foreach (var distribution in distributions)
        {
            var responseDiscriminator = mapper.GetResponseDiscriminator(distribution.Type);
            // This picks the anyOf branch whose $type const matches the distribution's
            // discriminator string. If there is no anyOf array or no branch matches, a clone of
            // the whole question schema is used instead.
            var schema = (questionsSchema["anyOf"] as JsonArray)?.OfType<JsonObject>()
                .FirstOrDefault(schema =>
                    schema["properties"] is JsonObject properties &&
                    properties["$type"] is JsonObject discriminator &&
                    discriminator["const"]?.GetValue<string>() == responseDiscriminator?.ToString())
                ?.DeepClone() ?? (JsonNode)questionsSchema.DeepClone();
            if (schema is not JsonObject questionSchema)
                throw new InvalidOperationException("The generated question schema has an unexpected structure.");

            // The chosen branch or the fallback is explicitly marked as an object before it
            // becomes the array's item schema.
            questionSchema["type"] = "object";

            // Negative counts from the mapper are raised to 0. Because minItems and maxItems are
            // both set to the count, a count of 3 means the array must hold exactly three items,
            // and 0 forces an empty array.
            var questionCount = Math.Max(0, mapper.ParseQuestionCount(distributions, totalQuestions, distribution));
            var description =
                $"Generate exactly {questionCount} {distribution.Type} questions for this distribution entry.";
            if (!string.IsNullOrWhiteSpace(distribution.Notes))
                description += " Follow these distribution-specific instructions: " + distribution.Notes;

            // Each entry is keyed by the string form of its Id, the same Id later used to look up
            // that entry's questions.
            var propertyName = distribution.Id.ToString();
            properties[propertyName] = new JsonObject
            {
                ["type"] = "array",
                ["description"] = description,
                ["items"] = questionSchema,
                ["minItems"] = questionCount,
                ["maxItems"] = questionCount
            };

            required.Add(propertyName);
        }

        // Clearing removes the original additionalProperties and any other keywords. Setting
        // additionalProperties to false then forbids any key other than the distribution Ids.
        responseSchema.Clear();
        responseSchema["type"] = "object";
        responseSchema["properties"] = properties;
        responseSchema["required"] = required;
        responseSchema["additionalProperties"] = false;
    }
}
