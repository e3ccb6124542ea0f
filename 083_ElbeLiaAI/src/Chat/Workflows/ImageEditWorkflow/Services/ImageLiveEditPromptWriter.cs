/*
 * Turns an added-area edit into two structured requests to a chat model. PlanAreaEditAsync asks
 * the area edit agent for an ImageAreaEditPlan. ReviewAreaEditAsync sends a plan, its instruction
 * and every try to the review agent to grade. Both build a JSON question and a list of images,
 * then call CompleteAsync, which loads the agent's YAML resource, puts its instructions in a
 * system message ahead of the question, and reads the answer as the wanted type. Each call is
 * timed and logged. A missing instruction or review throws, and review text is trimmed and its
 * pick kept in range.
 */
using System.Linq;
using System;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using ElbeLia.AI.Utils;
using Zaldaren.ThreeSixty.Model.AI;
using System.Diagnostics;
using System.Text.Json;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Services;

/// <summary>Asks the agents that plan and review an added-area edit, the <c>ImageAreaEditAgent</c> and the
/// <c>ImageAreaReviewAgent</c> resources.</summary>
internal sealed class ImageLiveEditPromptWriter : IImageLiveEditPromptWriter
{
    /// <summary>
    /// CompleteAsync loads this YAML resource again on every call to PlanAreaEditAsync, without
    /// caching.
    /// </summary>
    private const string AreaAgentResourceName =
        "ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Agents.ImageAreaEditAgent.yaml";

    private const string ReviewAgentResourceName =
        "ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Agents.ImageAreaReviewAgent.yaml";

    /// <summary>
    /// Captions that CreateLabeledMessage puts before the picture before the edit and before the
    /// area preview in a review message.
    /// </summary>
    private const string BeforeLabel = "Before";
    private const string AreaLabel = "Area";

    /// <summary>Labels each try, numbered from 1.</summary>
    private const string TryLabelFormat = "Try {0}";

    private readonly IChatClient chatClient;
    private readonly Serilog.ILogger logger;

    public ImageLiveEditPromptWriter(IChatClient chatClient, Serilog.ILogger logger)
    {
        this.chatClient = chatClient;
        // ForContext tags every event this class logs with its type as the source context.
        this.logger = logger.ForContext<ImageLiveEditPromptWriter>();
    }

    /// <summary>Asks the area edit agent for a plan from the author's words, the kind, the size of the area,
    /// and the pictures.</summary>
    public async Task<ImageAreaEditPlan> PlanAreaEditAsync(
        ImageAreaEditRequest request,
        CancellationToken cancellationToken)
    {
        // The kind goes in lower case, so Change becomes "change". hasWholePicture tells the agent
        // whether a third image follows.
        var question = JsonHelper.SerializeToJson(new
            {
                kind = request.Kind.ToString().ToLowerInvariant(),
                words = request.Words,
                areaPercent = request.AreaPercent,
                hasWholePicture = request.WholeDataUri != null
            });

        // The image comes first, then the preview, then the whole picture when there is one.
        var images = request.WholeDataUri == null
            ? new[] { request.ImageDataUri, request.PreviewDataUri }
            : new[] { request.ImageDataUri, request.PreviewDataUri, request.WholeDataUri };

        // The stopwatch spans only the agent call, and its reading goes into the log line below.
        var stopwatch = Stopwatch.StartNew();
        var plan = await CompleteAsync<ImageAreaEditPlan>(
            AreaAgentResourceName,
            ChatMessage.CreateMultiImageMessage(images, question),
            cancellationToken).ConfigureAwait(false);

        // This runs before the instruction check and uses null-conditional reads, so a null plan
        // is still logged, with empty values, before the throw below.
        logger.Information(
            "Planned a {Kind} area edit in {ElapsedMs} ms; UsesMask={UsesMask}, IsUnmistakable={IsUnmistakable}, ColorOnly={ColorOnly}, Focus={Focus}, IsOneThing={IsOneThing}, ChangesText={ChangesText}, KeepsText={KeepsText}, NeedsWholePicture={NeedsWholePicture}, ReachesPastArea={ReachesPastArea}",
            request.Kind,
            stopwatch.ElapsedMilliseconds,
            plan?.UsesMask,
            plan?.IsUnmistakable,
            plan?.ColorOnly,
            plan?.Focus,
            plan?.IsOneThing,
            plan?.ChangesText,
            plan?.KeepsText,
            plan?.NeedsWholePicture,
            plan?.ReachesPastArea);

        // A null plan and a blank instruction both throw, so callers always get a plan with an
        // instruction.
        if (string.IsNullOrWhiteSpace(plan?.Instruction))
        {
            throw new InvalidOperationException("The area edit agent gave no instruction.");
        }

        return plan;
    }

    /// <summary>Asks the review agent to grade every try against the instruction and the plan.</summary>
    public async Task<ImageAreaReview> ReviewAreaEditAsync(
        ImageAreaReviewRequest request,
        CancellationToken cancellationToken)
    {
        var edit = request.Edit;
        // With no plan, each flag falls back to false, focus to an empty string and the marker to
        // mask. reachesPastArea is reported only for Change edits, matching ChooseMarker.
        var question = JsonHelper.SerializeToJson(new
            {
                kind = edit.Kind.ToString().ToLowerInvariant(),
                words = edit.Words,
                instruction = request.Instruction,
                round = request.Round,
                tryCount = request.AfterDataUris.Count,
                colorOnly = request.Plan?.ColorOnly ?? false,
                focus = request.Plan?.Focus ?? string.Empty,
                changesText = request.Plan?.ChangesText ?? false,
                keepsText = request.Plan?.KeepsText ?? false,
                reachesPastArea = edit.Kind == ImageAreaEditKind.Change && (request.Plan?.ReachesPastArea ?? false),
                marker = (request.Plan?.ChooseMarker(edit) ?? ImageAreaMarker.Mask).ToString().ToLowerInvariant()
            });

        // The picture before, the area, then every try to grade.
        var images = new List<(string Label, string DataUri)>(2)
        {
            (BeforeLabel, request.BeforeDataUri),
            (AreaLabel, edit.PreviewDataUri)
        };
        // Tries are captioned from 1 using the invariant culture, so the third after-image is
        // labelled "Try 3".
        images.AddRange(request.AfterDataUris.Select(
            (dataUri, index) => (string.Format(System.Globalization.CultureInfo.InvariantCulture, TryLabelFormat, index + 1), dataUri)));

        var stopwatch = Stopwatch.StartNew();
        var review = await CompleteAsync<ImageAreaReview>(
            ReviewAgentResourceName,
            CreateLabeledMessage(images, question),
            cancellationToken).ConfigureAwait(false)
            ?? throw new InvalidOperationException("The review agent gave no answer.");

        // Drops blank mistakes and trims the rest; a null list becomes an empty one.
        var mistakes = review.Mistakes?
            .Where(mistake => !string.IsNullOrWhiteSpace(mistake))
            .Select(mistake => mistake.Trim())
            .ToList() ?? [];

        // Keeps the pick within the tries: with 3 tries, 0 becomes 1 and 5 becomes 3. With no
        // tries the upper bound falls below 1 and Math.Clamp throws.
        var best = Math.Clamp(review.Best, 1, request.AfterDataUris.Count);

        // Logs the pick after clamping, but logs Cause and Focus exactly as the agent sent them,
        // before trimming.
        logger.Information(
            "Reviewed round {Round} of a {Kind} area edit, {TryCount} tries, in {ElapsedMs} ms; picked try {Best}, which has {MistakeCount} mistakes: {Mistakes}; Cause={Cause}; Focus={Focus}",
            request.Round,
            request.Edit.Kind,
            request.AfterDataUris.Count,
            stopwatch.ElapsedMilliseconds,
            best,
            mistakes.Count,
            mistakes,
            review.Cause,
            review.Focus);

        // A blank focus or cause comes back as null.
        var focus = string.IsNullOrWhiteSpace(review.Focus) ? null : review.Focus.Trim();
        var cause = string.IsNullOrWhiteSpace(review.Cause) ? null : review.Cause.Trim();

        // A missing instruction comes back as an empty string rather than null.
        return new ImageAreaReview(
            mistakes,
            review.Instruction?.Trim() ?? string.Empty,
            best,
            focus,
            cause);
    }

    /// <summary>Sends an agent's prompt with the chat client, which answers as a <typeparamref name="T"/>.</summary>
    private async Task<T> CompleteAsync<T>(string resourceName, ChatMessage message, CancellationToken cancellationToken)
    {
        // A missing resource throws with its name stored in the exception's Data, so the name
        // travels with the exception.
        var agent = WorkflowAgent.LoadFromYaml(resourceName)
            ?? throw new InvalidOperationException("An image edit agent is missing.")
            { Data = { ["ResourceName"] = resourceName } };

        // The agent's instructions go first as the system message, followed by the question.
        var messages = new List<ChatMessage>(2) { ChatMessage.CreateSystemMessage(agent.Instructions), message };

        // Sends the agent's own options from its YAML along with the typed request.
        var answer = await chatClient.CompleteAsync<T>(
            messages,
            agent.Options,
            cancellationToken).ConfigureAwait(false);

        return answer.Value;
    }

    /// <summary>Pairs every image with a caption of its own, so a model that looks at the pictures apart can
    /// tell them apart by more than the order they came in.</summary>
    private static ChatMessage CreateLabeledMessage(
        IEnumerable<(string Label, string DataUri)> images,
        string text)
    {
        var parts = new List<ChatMessageContentPart>();

        foreach (var (label, dataUri) in images)
        {
            // Each caption is a separate text part placed right before its image.
            parts.Add(new ChatMessageContentPart { Type = ChatMessageContentPartType.Text, TextOrImageUri = label });
            parts.Add(new ChatMessageContentPart { Type = ChatMessageContentPartType.Image, TextOrImageUri = dataUri });
        }

        // The JSON question comes after all the captioned images.
        parts.Add(new ChatMessageContentPart { Type = ChatMessageContentPartType.Text, TextOrImageUri = text });

        // The message is created without text and then given the parts built above.
        var message = ChatMessage.CreateUserMessage(null);
        message.ContentParts = parts;
        return message;
    }
}
