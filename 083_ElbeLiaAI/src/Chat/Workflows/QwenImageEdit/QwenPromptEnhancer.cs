using System.Drawing.Imaging;
using System.Text.Json;
using ElbeLia.AI.Chat.Workflows.QwenImageEdit.Models;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Utils;

/// <summary>
/// Turns an image edit request into the prompt for Qwen-Image-Edit by asking a chat agent, which is given previews of
/// the picture and of any reference pictures along with the request's details.
/// </summary>
sealed class QwenPromptEnhancer : IQwenPromptEnhancer
{
    public QwenPromptEnhancer(IChatClient chatClient, AiConnectImagesHelper imagesHelper,
        TokenUsageRecorder tokenUsageRecorder, ILogger logger)
    {
        this.chatClient = chatClient;
        this.imagesHelper = imagesHelper;
        this.tokenUsageRecorder = tokenUsageRecorder;
        this.logger = logger.ForContext<QwenPromptEnhancer>();
    }

    /// <summary>
    /// The text sent to the image model: the agent's instruction, followed by a request for an RGBA image when the
    /// agent decided the result has transparent areas.
    /// </summary>
    public static string ToImagePrompt(QwenImageEditPrompt prompt) =>
        prompt.Transparent ? $"{prompt.Instruction} {TransparentResultInstruction}" : prompt.Instruction;

    /// <summary>
    /// Appended to the instruction when <see cref="QwenImageEditPrompt.Transparent"/> is set.
    /// </summary>
    const string TransparentResultInstruction = "Output an RGBA image.";

    /// <summary>
    /// The longer edge of a reference picture's preview; the picture being edited gets a 1024-pixel preview.
    /// </summary>
    const int ReferencePreviewMaxEdge = 512;

    const string AgentResourceName =
        "ElbeLia.AI.Chat.Workflows.QwenImageEdit.Agents.QwenImageEditPromptAgent.yaml";

    readonly IChatClient chatClient;
    readonly AiConnectImagesHelper imagesHelper;
    readonly TokenUsageRecorder tokenUsageRecorder;
    readonly ILogger logger;

    public async Task<QwenImageEditPrompt> EnhanceAsync(QwenPromptEnhancerRequest request, CancellationToken cancellationToken)
    {
        var agent = WorkflowAgent.LoadFromYaml(AgentResourceName);
        if (agent == null)
        {
            throw new InvalidOperationException("The Qwen image edit prompt agent is missing.")
            {
                Data = { ["ResourceName"] = AgentResourceName },
            };
        }

        // The agent gets the request as one JSON text next to the images, not as separate
        // messages.
        var requestData = JsonHelper.SerializeToJson(new
        {
            Request = request.Request,
            Details = request.Details,
            TransparencyRequested = request.HasTransparency,
            TransparencyChosen = request.TransparencyRequested,
            AspectRatio = request.AspectRatio,
            PreviousAttempt = request.PreviousAttempt,
        });

        // The picture being edited always comes first, at a larger preview than the references.
        // This lets the agent tell it apart from them.
        var referencePictures =
            new List<string> { QwenImageEditWorkflow.CreatePreviewDataUri(imagesHelper, request.Picture, 1024) };
        referencePictures.AddRange(request.References.Select(reference =>
            QwenImageEditWorkflow.CreatePreviewDataUri(imagesHelper, reference, ReferencePreviewMaxEdge)));

        var messages = new List<ChatMessage>(2)
        {
            ChatMessage.CreateSystemMessage(agent.Instructions),
            ChatMessage.CreateMultiImageMessage(referencePictures, requestData),
        };

        // The log records only the count, size and length, not the previews or the request text.
        logger.Information(
            "Asking the Qwen image edit prompt agent with {ImageCount} previews of {PreviewKilobytes} KB and {RequestLength} characters of request",
            referencePictures.Count, referencePictures.Sum(preview => preview.Length) / 1024, requestData.Length);

        ChatResponse<QwenImageEditPrompt> response;
        // Disposing the scope ends the token recording for this call, including when the call
        // throws or is cancelled.
        using (tokenUsageRecorder.Begin("ImageEdit.Qwen.Prompt"))
        {
            response = await chatClient.CompleteAsync<QwenImageEditPrompt>(messages, agent.Options,
                cancellationToken: cancellationToken).ConfigureAwait(false);
        }

        // An empty or whitespace instruction is treated as a failure, whatever the finish reason.
        // It would otherwise give the image model nothing to do.
        if (string.IsNullOrWhiteSpace(response.Value?.Instruction))
        {
            logger.Warning("The Qwen image edit prompt agent gave no instruction; FinishReason={FinishReason}",
                response.FinishReason);
            throw new InvalidOperationException("The Qwen image edit prompt agent gave no instruction.");
        }

        return response.Value;
    }
}
