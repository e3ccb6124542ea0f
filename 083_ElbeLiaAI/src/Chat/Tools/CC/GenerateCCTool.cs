/*
 * Starts AI caption generation for the media behind a shape. ExecuteAsync finds the shape and
 * picks its captionable video or audio asset. Through ShouldGetLanguageSpecificMedia, it swaps in
 * the variant for the display language when a multi-language project is not showing its primary
 * language. Existing captions block the start unless ConfirmOverride is set, and any exception
 * becomes a failure result carrying its message.
 */
using ElbeLia.AI.Analytics;
using Zaldaren.Undo;
using System;
using System.ComponentModel;
using System.Globalization;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.CC.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools.CC;

/// <summary>
/// Tool for starting automated Closed Caption generation on audio or video shapes
/// </summary>
[Description("Starts automated Closed Caption generation by analyzing the selected shape's media audio and producing a WebVTT (.vtt) file. Does not accept caption text from the user or a target caption language.")]
internal class GenerateCCTool(IAiCaptionGeneratorManager aiCaptionGeneratorManager,
							  IProjectProvider projectProvider,
							  ProjectModelHelper projectModelHelper) : AsyncToolBase<GenerateCCToolArgs>
{
	public override ResponseType ResponseType => ResponseType.Generation;

	protected override async Task<IToolResult> ExecuteAsync(string toolCallId, GenerateCCToolArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken)
	{
		try
		{
			IShape? shape = projectModelHelper.GetShapeFromId(args.ShapeId);

			IMediaAsset? media = null;

			if (shape != null)
			{
				// Video is tested before audio. A shape that is neither, or whose asset is not an
				// IMediaAsset, fails here without starting anything.
				if ((shape as IClosedCaptionedVideo) is { } video && 
					video.CaptionableMediaAsset?.Asset is IMediaAsset baseVideoAsset)
				{
					// Example: a multi-language project that displays a non-primary language gets
					// that language's variant. The as-cast gives null if that variant is not an
					// IMediaAsset.
					media = ShouldGetLanguageSpecificMedia() ?
						video.CaptionableMediaAsset.Asset.Variants!.GetAssetForLanguage(projectProvider.Project!.Languages.DisplayLanguage) as IMediaAsset
						: baseVideoAsset;
				}
				else if ((shape as IClosedCaptionedAudio) is { } audio && 
					audio.CaptionableMediaAsset?.Asset is IMediaAsset baseAudioAsset)
				{
					media = ShouldGetLanguageSpecificMedia() ?
						audio.CaptionableMediaAsset.Asset.Variants!.GetAssetForLanguage(projectProvider.Project!.Languages.DisplayLanguage) as IMediaAsset
						: baseAudioAsset;
				}
				else
				{
					return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "The shape with id {0} does not contain a captionable media asset.", args.ShapeId));
				}

				if (!args.ConfirmOverride && media?.ClosedCaptionsAsset != null)
				{
					return ToolResult.Failure("Closed captions already exist for the selected media asset. Please Confirm");
				}

				// The success text reports only that generation started. ConfigureAwait(false)
				// lets the rest of the method run without returning to the original context.
				await aiCaptionGeneratorManager.StartGeneratingAsync(
					media!,
					AiCaptionGenerationSource.Chat).ConfigureAwait(false);

				return ToolResult.Success("Caption generation process started successfully.");
			}

			return ToolResult.FailureShapeNotFound(args.ShapeId);
		}
		catch (Exception ex)
		{
			return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Failed to start caption generation process: {0}", ex.Message));
		}
	}

	private bool ShouldGetLanguageSpecificMedia()
	{
		return projectProvider.Project is { IsMultiLanguageProject: true } &&
			!projectProvider.Project.Languages.IsDisplayingPrimaryLanguage();
	}
}
