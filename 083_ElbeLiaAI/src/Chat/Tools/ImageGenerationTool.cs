/*
 * Handles a chat request to open the image generation dialog, prefilled with the requested
 * description, style and size format. Execute first checks the current view and the slide count,
 * and returns a failure message instead of launching when either check fails. It then gives
 * DialogLauncher a factory that starts generation and attaches a continuation which disposes the
 * returned images once they arrive.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using Zaldaren.Design.Ai;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

using Microsoft.VisualStudio.Threading;

namespace ElbeLia.AI.Chat.Tools;

[Description("Launches the AI image generation window and populates the image description, style, and size format.")]
internal sealed class ImageGenerationTool : SyncToolBase<ImageGenerationArgs>
{
    private readonly IStorylineContext storylineContext;

    public override ResponseType ResponseType => ResponseType.Launch;

    public ImageGenerationTool(IStorylineContext storylineContext)
    {
        this.storylineContext = storylineContext;
    }

    protected override IToolResult Execute(string toolCallId, ImageGenerationArgs args, IUndoGroup undoGroup)
    {
        if (!IsRequestValid(out string? message))
        {
            return ToolResult.Failure(message);
        }

        IAiImageProvider imageProvider = storylineContext.KnownCommands.InsertAiImage;
        AiImageGenerationData dialogPrefillData = GetDialogPrefillData(args);
        
        return DialogLauncher.Launch(() =>
        {
            // The source label "chat" and addToFeature: true are fixed for every call made from
            // this tool.
            Task<IEnumerable<ImageResult>> task = imageProvider.GenerateImagesAsync(dialogPrefillData, "chat", addToFeature: true);
            DisposeReturnedImagesWhenComplete(task);
            return task;
        });
    }

    private static void DisposeReturnedImagesWhenComplete(Task<IEnumerable<ImageResult>> imageResultsTask)
    {
        // The continuation runs on the default scheduler with no cancellation token. Faulted or
        // canceled tasks are skipped because reading Result on them would throw.
        imageResultsTask.ContinueWith(t =>
        {
            if (t.Status != TaskStatus.RanToCompletion)
            {
                return;
            }

            foreach (ImageResult imageResult in t.Result)
            {
                imageResult.Image?.Dispose();
            }
        }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default).Forget();
    }

    private static AiImageGenerationData GetDialogPrefillData(ImageGenerationArgs args)
    {
        string styleIdAttribute = args.Style.GetIdAttribute();
        // Custom style text is sent only for the Custom style. Any other style sends an empty
        // string, even when CustomStyle holds text.
        string customStyleText = args.Style == AiImageStyle.Custom ? args.CustomStyle : string.Empty;

        string sizeFormat = args.Format.GetIdAttribute();
        return new AiImageGenerationData(args.Description, styleIdAttribute, customStyleText, sizeFormat, string.Empty);
    }

    private bool IsRequestValid(out string? message)
    {
        // On success the message stays empty, so a caller always gets a non-null string.
        message = string.Empty;
        
        if (storylineContext.View != ViewType.Slide && storylineContext.View != ViewType.Master)
        {
            message = "This tool can only be used in Slide or Master view.";
            return false;
        }

        if (FormatterContext.Slides.Count <= 0)
        {
            message = "This tool requires at least one slide in the project.";
            return false;
        }

        return true;
    }
}
