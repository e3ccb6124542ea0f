/*
 * Replaces the selected library audio asset with AI-generated audio. It reuses the base import
 * flow and passes the selected item's asset as the starting point. For each returned asset it
 * calls ReplaceAsset with a callback. For every sound shape consuming the old asset, that callback
 * records the slide's shapes for undo, adds a new sound built from the new asset to the same
 * slide, and swaps it in for the old shape.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using ElbeLia.AssetLibrary.Metadata;
using ElbeLia.AssetLibrary.ViewModels;
using ElbeLia.Shapes;
using Zaldaren.Undo;

namespace ElbeLia.AssetLibrary.Commands
{
    internal sealed class ReplaceAudioFromAiAudioCommand : ImportAiAudioCommand
    {
        protected override IAudioAsset SelectedAsset => assetLibraryWindowViewModel?.SelectedItem?.Asset as IAudioAsset;

        private AssetLibraryAudioMetadata AudioMetadata => assetLibraryWindowViewModel?.SelectedItem?.Metadata as AssetLibraryAudioMetadata;

        public ReplaceAudioFromAiAudioCommand(AssetLibraryWindowViewModel viewModel) : base(viewModel)
        {
        }

        protected override void ProcessAssets(IList<IAsset> assets)
        {
            foreach (var audioAsset in assets.Cast<IAudioAsset>())
            {
                assetLibraryWindowViewModel.AudioPropertiesViewModel.Metadata.ReplaceAsset(audioAsset, undoGroup =>
                {
                    // Requires the selected item's metadata to be AssetLibraryAudioMetadata and
                    // every consumer to be an ISound, otherwise this throws.
                    foreach (var sound in AudioMetadata.Consumers.Cast<ISound>())
                    {
                        // The shapes collection is recorded before the new shape is added, so the
                        // insertion and replacement can be undone together.
                        undoGroup.Add(sound.Slide.Shapes);

                        ISound newShape;
                        // With localization available the new shape is a CompositeSound; otherwise
                        // it is an AiSound.
                        if (Features.Localization.IsAvailable(false))
                        {
                            newShape = Design.Commands.Command.GetCommand<RibbonSoundFromFileCommand>().AddSoundToSlide
                                <CompositeSound>(audioAsset, sound.Slide);
                        }
                        else
                        {
                            newShape = Design.Commands.Command.GetCommand<RibbonSoundFromFileCommand>().AddSoundToSlide
                                <AiSound>(audioAsset, sound.Slide);
                        }

                        ChangeAudioCommand.ReplaceAudioShape(sound, newShape);
                    }
                });
            }
        }
    }
}
