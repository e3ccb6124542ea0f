/*
 * Inserts an AI-generated image as the marker media. It awaits AiImageDialog and turns the first
 * returned image into an asset on the current slide. It attaches the generation data, starts
 * alt-text generation for the image, and stores the asset in exFormatterContext.MarkerMediaAsset.
 * All of this happens inside one undo group.
 */
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using ElbeLia.Ai.Images.View;
using ElbeLia.Design.UI.Ribbon;
using Autofac;
using System.Linq;
using System.Threading.Tasks;

namespace ElbeLia.Commands
{
    internal sealed class RibbonMarkerPictureFromAiCommand : AsyncBaseCommand
    {
        private IAiGeneratedImageAltTextHelper? aiGeneratedImageAltTextHelper;

        public override string Text => Properties.Resources.RibbonMarkerPictureFromAiCommandText;

        public override string ToolTipTitle => Properties.Resources.RibbonMarkerPictureFromAiCommandToolTip;

        /// <summary>
        /// Resolved from the container on first use and cached in the field for later calls.
        /// </summary>
        private IAiGeneratedImageAltTextHelper AiGeneratedImageAltTextHelper
        {
            get => aiGeneratedImageAltTextHelper ??= Zaldaren.Configuration.ContainerFactoryBase.Container.Resolve<IAiGeneratedImageAltTextHelper>();
        }

        public RibbonMarkerPictureFromAiCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Picture);
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            // ConfigureAwait(true) resumes on the captured context, so the slide and formatter
            // updates below run on the original thread.
            var aiResults = await AiImageDialog.ShowDialogAsync(MainForm.Handle).ConfigureAwait(true);
            // An empty result ends the command before any undo group is opened.
            if (!aiResults.Any())
            {
                return;
            }

            using (UndoManager.BeginUndoGrouping(Properties.Resources.InsertMarkerPicture))
            {
                // Only the first image is used even if the dialog returns several; the ! asserts
                // that a slide is current.
                var asset = ProjectProvider.CurrentSlide!.Assets.CreateAsset(aiResults.First().Image);

                if (asset is not null)
                {
                    asset.GenerationData = aiResults.GenerationData;

                    AiGeneratedImageAltTextHelper.TryStartAssetAltTextForAiGeneratedImage(asset, aiResults.First().Image.ToByteArray());
                }

                // Assigned even when CreateAsset returned null.
                exFormatterContext.MarkerMediaAsset = asset;
            }
        }

        protected override void OnUpdate()
        {
        }
    }
}
