/*
 * Looks up a shape by id, takes the media asset behind its captionable video or audio, and asks
 * the caption generator manager to start generating captions for that asset. In a multi-language
 * project that is showing a non-primary language, the asset is swapped for the variant of the
 * display language. Captions that already exist block the request unless the arguments confirm an
 * override. Any exception is turned into a failure result that carries its message.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Zaldaren.Design;
using Zaldaren.Design.Ai.Captions;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using ElbeLia.AI.Analytics;
using Zaldaren.Undo;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Chat.Tools {

    [Description("A tool that will start the Closed Captions (CC) Generation process.")]
    internal class GenerateCCTool : AsyncToolBase<GenerateCCArgs> {
        private readonly IAiCaptionGeneratorManager aiCaptionGeneratorManager;
        private readonly IProjectProvider projectProvider;
        private readonly ProjectModelHelper projectModelHelper;

        public override ResponseType ResponseType => ResponseType.Generation;

        public GenerateCCTool(IAiCaptionGeneratorManager aiCaptionGeneratorManager, IProjectProvider projectProvider, ProjectModelHelper projectModelHelper) {
            this.aiCaptionGeneratorManager = aiCaptionGeneratorManager;
            this.projectProvider = projectProvider;
            this.projectModelHelper = projectModelHelper;
        }

        protected override async Task<IToolResult> ExecuteAsync(string toolCallId, GenerateCCArgs args, IUndoGroup undoGroup, CancellationToken cancellationToken) {
            try {
                // An unknown id stops here with a shape-not-found failure, before any asset
                // lookup.
                IShape? shape = projectModelHelper.GetShapeFromId(args.ShapeId);
                if (shape is null) {
                    return ToolResult.FailureShapeNotFound(args.ShapeId);
                }

                IMediaAsset? asset;

                // The video and audio branches differ only in the interface matched. A shape that
                // is neither, or whose captionable asset is missing or not an IMediaAsset, takes
                // the failure branch.
                if (shape is IClosedCaptionedVideo cv && cv.CaptionableMediaAsset?.Asset is IMediaAsset sharedVideoAsset) {
                    asset = ShouldGetLanguageSpecificMedia()
                        ? sharedVideoAsset.Variants.GetAssetForLanguage(projectProvider.Project.Languages.DisplayLanguage) as IMediaAsset
                        : (IMediaAsset)sharedVideoAsset;
                } else if (shape is IClosedCaptionedAudio ca && ca.CaptionableMediaAsset is not null && ca.CaptionableMediaAsset.Asset is IMediaAsset sharedAudioAsset) {
                    asset = ShouldGetLanguageSpecificMedia()
                        ? sharedAudioAsset.Variants.GetAssetForLanguage(projectProvider.Project.Languages.DisplayLanguage) as IMediaAsset
                        : (IMediaAsset)sharedAudioAsset;
                } else {
                    return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "The shape with id {0} does not contain a captionable media asset.", args.ShapeId));
                }

                // The override check runs only when an asset was resolved. If the language lookup
                // gave no IMediaAsset, no existing-caption check is made.
                if (!args.ConfirmOverride && asset is not null && asset.ClosedCaptionsAsset is not null) {
                    return ToolResult.Failure("Closed captions already exist for the selected media asset. Please Confirm");
                }

                // Generation is reported with the ToolBar source and awaited only until it has
                // started.
                await aiCaptionGeneratorManager.StartGeneratingAsync(asset, AiCaptionGenerationSource.ToolBar).ConfigureAwait(false);
                return ToolResult.Success("Caption generation process started successfully.");
            } catch (Exception e) {
                return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, "Failed to start caption generation process: {0}", e.Message));
            }
        }

        /// <summary>
        /// True only for a non-null project that is multi-language and not displaying its primary
        /// language. In every other case the shared asset is used as-is.
        /// </summary>
        private bool ShouldGetLanguageSpecificMedia() {
            var project = projectProvider.Project;
            return project is not null &&
              project.IsMultiLanguageProject &&
              !projectProvider.Project.Languages.IsDisplayingPrimaryLanguage();
        }
    }

}
