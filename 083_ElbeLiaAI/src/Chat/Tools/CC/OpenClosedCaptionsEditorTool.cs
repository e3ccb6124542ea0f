/*
 * Looks up a shape by id on the main thread. Captioned video is checked before captioned audio,
 * and an eligible shape gets the captions editor launched for its media type, with the editor's
 * return code turned into a tool result. A missing shape and any other shape both produce a
 * failure result naming the id. Responses are marked as launches.
 */
using Microsoft.VisualStudio.Threading;
using ElbeLia.AI.Chat.ProjectModel;
using IShape = Zaldaren.Design.IShape;
using ElbeLia.AI.Analytics;
using ElbeLia.TeamMedia;
using Zaldaren.Design;
using Zaldaren.Design.ClosedCaptions;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Undo;
using System.ComponentModel;
using ElbeLia.AI.Chat.Tools.CC.Args;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;
using MediaType = Zaldaren.ClosedCaptions.MediaType;
using ToolResult = ElbeLia.AI.Chat.Tools.ToolResults.ToolResult;

namespace ElbeLia.AI.Chat.Tools.CC;

[Description("Opens the Closed Captions Editor so the user can type, paste, import, or manually edit captions for audio or video on a shape.")]
sealed class OpenClosedCaptionsEditorTool(
    ProjectModelHelper projectModelHelper,
    JoinableTaskFactory joinableTaskFactory) : AsyncToolBase<OpenClosedCaptionsEditorToolArgs>
{
	public override ResponseType ResponseType => ResponseType.Launch;

	protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        OpenClosedCaptionsEditorToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        // Both the model lookup and the editor launch below run on the main thread after this
        // switch.
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);

        IShape? shape = projectModelHelper.GetShapeFromId(args.ShapeId);
        if (shape is null)
            return ToolResult.FailureShapeNotFound(args.ShapeId);

        // A shape that is both captioned video and audio is handled as video, because this check
        // comes first.
        if (shape is IClosedCaptionedVideo video && IsEligibleCaptionableMedia(video))
        {
            ClosedCaptionsEditorReturnCode result = RibbonAddCaptionsCommand<IClosedCaptionedVideo>
                .LaunchCaptionsEditor(video, MediaType.Video);
            return ResultFromEditorReturnCode(result);
        }

        if (shape is IClosedCaptionedAudio audio && IsEligibleCaptionableMedia(audio))
        {
            ClosedCaptionsEditorReturnCode result = RibbonAddCaptionsCommand<IClosedCaptionedAudio>
                .LaunchCaptionsEditor(audio, MediaType.Audio);
            return ResultFromEditorReturnCode(result);
        }

        return ToolResult.Failure(
            string.Format(CultureInfo.InvariantCulture, "The shape with id {0} does not contain a captionable media asset.", args.ShapeId));
    }

    /// <summary>
    /// Eligible only when a captionable asset exists, its Asset is an IMediaAsset (a null Asset
    /// fails the pattern), and the media accepts imported captions.
    /// </summary>
    private static bool IsEligibleCaptionableMedia<T>(IClosedCaptionedMedia<T> media)
        where T : IClosedCaptionedMedia<T> =>
        media.CaptionableMediaAsset is { Asset: IMediaAsset } &&
        media.SupportsImportedClosedCaptions;

    /// <summary>
    /// Every return code except Error counts as success. The message leaves open whether the user
    /// saved anything.
    /// </summary>
    private static IToolResult ResultFromEditorReturnCode(ClosedCaptionsEditorReturnCode returnCode)
    {
        if (returnCode != ClosedCaptionsEditorReturnCode.Error)
            return ToolResult.Success(
                "The Closed Captions editor closed. If the user saved changes, captions were applied to the project.");

        return ToolResult.Failure(
            "The Closed Captions editor reported an error. If a warning appeared, ask the user to resolve it and try again.");
    }
}
