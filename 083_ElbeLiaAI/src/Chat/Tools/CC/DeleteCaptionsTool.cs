/*
 * Removes closed captions from the audio or video behind a shape, but only when the call carries
 * explicit confirmation. ExecuteAsync rejects unconfirmed calls, resolves the shape by id, and
 * branches on whether it is captioned video or captioned audio. Each branch runs the same
 * sequence: IsEligible, then CaptionAssetsExist, then a refusal while AI generation is running,
 * then a switch to the main thread for the clear. Refusals come back as failure results, not
 * exceptions.
 */
using ElbeLia.AI.Analytics;
using Zaldaren.Undo;
using System.ComponentModel;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.Commands.Ribbon;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.CC.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Microsoft.VisualStudio.Threading;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.CC;

[Description("Deletes closed captions (VTT) from captionable audio or video on a shape. IMPORTANT: Confirm the user wants captions removed before you set ConfirmDeletion to true.")]
internal sealed class DeleteCaptionsTool(
    IAiCaptionGeneratorManager aiCaptionGeneratorManager,
    IProjectProvider projectProvider,
    ProjectModelHelper projectModelHelper,
    JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<DeleteCaptionsToolArgs>
{
    public override ResponseType ResponseType => ResponseType.Update;

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        DeleteCaptionsToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // The flag is checked first, so an unconfirmed call fails before any shape lookup or
        // project access.
        if (!args.ConfirmDeletion)
        {
            return ToolResult.Failure("The user must confirm they want captions deleted before you call this tool with ConfirmDeletion set to true.");
        }

        IShape? shape = projectModelHelper.GetShapeFromId(args.ShapeId);
        if (shape is null)
        {
            return ToolResult.FailureShapeNotFound(args.ShapeId);
        }

        // This is null when there is no project; CaptionAssetsExist then finds no variants, so
        // only captions on the shape's own media count.
        IAssets? assets = projectProvider.Project?.Assets;

        switch (shape)
        {
            // Video is matched before audio, so a shape implementing both takes this branch. An
            // ineligible video falls through to the audio case and then to default.
            case IClosedCaptionedVideo video when IsEligible(video):
                if (!CaptionAssetsExist(video, assets))
                {
                    return ToolResult.Failure("This media has no closed captions to remove.");
                }

                // The cast holds because IsEligible already required this asset to be an
                // IMediaAsset.
                IMediaAsset videoAsset = (IMediaAsset)video.CaptionableMediaAsset!.Asset!;
                if (aiCaptionGeneratorManager.GetStatus(videoAsset) == AiCaptionGenerationStatus.Generating)
                {
                    return ToolResult.Failure("Closed captions cannot be deleted while AI caption generation is in progress on that media; ask the user to wait or cancel generation first.");
                }

                // The checks above run on the calling thread, and only the clear runs on the main
                // thread. A cancelled token makes this switch throw OperationCanceledException
                // instead of returning a result.
                await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
                RibbonAddCaptionsCommand<IClosedCaptionedVideo>.ClearClosedCaptionsFromMedia(video);
                return ToolResult.Success("Closed captions were removed from the shape's media.");

            case IClosedCaptionedAudio audio when IsEligible(audio):
                if (!CaptionAssetsExist(audio, assets))
                {
                    return ToolResult.Failure("This media has no closed captions to remove.");
                }

                IMediaAsset audioAsset = (IMediaAsset)audio.CaptionableMediaAsset!.Asset!;
                if (aiCaptionGeneratorManager.GetStatus(audioAsset) == AiCaptionGenerationStatus.Generating)
                {
                    return ToolResult.Failure("Closed captions cannot be deleted while AI caption generation is in progress on that media; ask the user to wait or cancel generation first.");
                }

                await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
                RibbonAddCaptionsCommand<IClosedCaptionedAudio>.ClearClosedCaptionsFromMedia(audio);
                return ToolResult.Success("Closed captions were removed from the shape's media.");

            default:
                return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "The shape with id {0} does not contain a captionable media asset.", args.ShapeId));
        }
    }

    /// <summary>
    /// Media is eligible only when its captionable asset is an IMediaAsset and it supports imported
    /// captions; a null CaptionableMediaAsset yields false.
    /// </summary>
    private static bool IsEligible<T>(IClosedCaptionedMedia<T> media) where T : IClosedCaptionedMedia<T>
    {
        return media.CaptionableMediaAsset?.Asset is IMediaAsset && media.SupportsImportedClosedCaptions;
    }

    /// <summary>
    /// Captions count if the media's own ClosedCaptionsAsset is set, or if any language variant
    /// found by guid in the project assets has one. Example: with no own captions and variants A
    /// and B, where only B has captions, A fails the test and B returns true.
    /// </summary>
    private static bool CaptionAssetsExist<T>(IClosedCaptionedMedia<T> media, IAssets? assets) where T : IClosedCaptionedMedia<T>
    {
        if (media.CaptionableMediaAsset?.Asset is not IMediaAsset baseAsset)
        {
            return false;
        }

        if (media.ClosedCaptionsAsset is not null)
        {
            return true;
        }

        if (baseAsset.Variants is not null)
        {
            foreach (var variant in baseAsset.Variants.AssetGuids)
            {
                IAsset? variantAsset = assets?.FindAsset(variant.Value);
                if (variantAsset is IMediaAsset mediaVariant && mediaVariant.ClosedCaptionsAsset is not null)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
