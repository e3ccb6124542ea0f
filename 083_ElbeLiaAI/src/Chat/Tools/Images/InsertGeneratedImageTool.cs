/*
 * Places a stored image iteration on the current slide, either replacing the picture of a given
 * shape or inserting a new picture linked to the iteration. The iteration comes from
 * EditImageIterationService and the slide work is done by IAiGeneratedImageStageService. Each
 * success is tracked as an analytics event. Failures return text telling the user or model what to
 * do next.
 */
using ElbeLia.Ai;
using System.ComponentModel;
using Zaldaren.Design.UI;
using Zaldaren.Design.Properties;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Images.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Utils;
using Zaldaren.Undo;
using Zaldaren.Utility;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.Images;

[Description("Places a previously generated or edited image on the slide. Insert when the user asks to add the image, or set PictureShapeId to replace that shape's picture with the iteration's image (use the shape Id from slide context).")]
internal sealed class InsertGeneratedImageTool(
    EditImageIterationService editImageIterationService,
    IStorylineContext storylineContext,
    AiAnalyticsHelper aiAnalyticsHelper,
    IAiGeneratedImageStageService aiGeneratedImageStageService)
    : AsyncToolBase<InsertGeneratedImageToolArgs>, ISupportUndo
{
    public override ResponseType ResponseType => ResponseType.Generation;

    /// <summary>
    /// Undo support names the transaction with the insert-picture resource string.
    /// </summary>
    public string UndoActionName => Resources.InsertPictureCommandTransactionName;

    protected override async Task<IToolResult?> ExecuteAsync(
        string? toolCallId,
        InsertGeneratedImageToolArgs args,
        IUndoGroup? undoGroup,
        CancellationToken cancellationToken)
    {
        // A null result means the service found no usable iteration for that id.
        var iterationData = editImageIterationService.GetIterationOrLast(args.IterationId);
        if (iterationData is null)
        {
            return ToolResult.Failure("Could not find the previous iteration. The user may need to scroll up in chat history and click the insert button.");
        }

        // The stage service receives this resolved key rather than the raw argument.
        var iterationKey = editImageIterationService.ResolveIterationKeyForInsert(args.IterationId, iterationData);
        // Any non-whitespace PictureShapeId selects the replace path; otherwise the image is
        // inserted as a new picture.
        if (!string.IsNullOrWhiteSpace(args.PictureShapeId))
        {
            // Replacement needs image bytes and an open slide, and both are checked before calling
            // the stage service.
            if (iterationData.ImageBytes is null || iterationData.ImageBytes.Length == 0)
            {
                return ToolResult.Failure("The image data for that iteration is missing, so it cannot be applied to the slide.");
            }

            if (storylineContext.CurrentSlideBase is null)
            {
                return ToolResult.Failure("Open a slide in slide view before replacing a picture.");
            }

            var replaced = await aiGeneratedImageStageService.TryReplacePictureByShapeIdAsync(
                iterationKey,
                iterationData.ImageBytes,
                iterationData.GenerationData,
                LabelHelper.MakeDisplayName(iterationData.GenerationData?.Description ?? string.Empty),
                args.PictureShapeId,
                cancellationToken).ConfigureAwait(false);
            if (!replaced)
            {
                return ToolResult.Failure("Could not replace that picture. Please specify a shape with a replaceable picture, or I can insert it as a new picture.");
            }

            TrackInsertedAnalytics(iterationData, "update");

            return ToolResult.Success("The picture on the specified shape has been replaced with the generated image.");
        }

        var assetId = await aiGeneratedImageStageService.InsertPictureAndLinkIterationAsync(
            iterationKey,
            iterationData.ImageBytes!,
            iterationData.DownloadUrl,
            iterationData.GenerationData,
            cancellationToken).ConfigureAwait(false);

        // A null or empty asset id signals that the insert failed.
        if (string.IsNullOrEmpty(assetId))
        {
            return ToolResult.Failure("The image could not be inserted onto the slide.");
        }

        TrackInsertedAnalytics(iterationData, "manual");

        return ToolResult.Success("The image has been inserted.");
    }

    private void TrackInsertedAnalytics(ImageIterationData iterationData, string insertType)
    {
        // The action depends on whether an edit source was recorded. An iteration stored by
        // GenerateImageTool has none, so it is tracked as image:generate, with insert_type manual
        // or update.
        var action = iterationData.EditImageSource.HasValue ? "image:edit" : "image:generate";

        aiAnalyticsHelper.TrackImageEvent(
            "AI Content Inserted",
            aiAnalyticsHelper.GetBasicPromptAnalyticData(iterationData.Iteration)
                .SetItem("insert_action", action)
                .SetItem("insert_type", insertType),
            action);
    }
}
