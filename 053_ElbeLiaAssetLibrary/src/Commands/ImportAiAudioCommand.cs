/*
 * Imports AI-generated audio into the asset library. When the new AI audio dialog feature is
 * available, execution hands off to the resolved audio manager's dialog in insert-new-audio mode
 * and returns. Otherwise it opens an undo group on the view model and asks the "InsertAiTts"
 * command, used as an IAiAudioProvider, for assets based on SelectedAsset. Any non-empty result
 * goes to ProcessAssets, which here dispatches an assets-imported message. The replacing subclass
 * overrides SelectedAsset and ProcessAssets to change the input asset and what is done with the
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Resources;
using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.ViewModels;
using Zaldaren.Windows.Forms;
using Autofac;

namespace ElbeLia.AssetLibrary.Commands
{
    internal class ImportAiAudioCommand : AsyncBaseCommand
    {
        protected readonly AssetLibraryWindowViewModel assetLibraryWindowViewModel;
        private Windows.Forms.ICommand aiMediaCommand;
        private readonly IAiAudioManager audioManager;

        public override string Text => global::ElbeLia.Shared.Properties.Resources.ImportAiAudioCommandText;

        public override string ToolTipTitle => string.Empty;

        /// <summary>
        /// Null here, so the provider gets no existing asset to start from.
        /// </summary>
        protected virtual IAudioAsset SelectedAsset => null;

        private Windows.Forms.ICommand AiCommand =>
            aiMediaCommand ??= (Windows.Forms.ICommand)Design.Commands.Command.GetCommand("InsertAiTts");

        public ImportAiAudioCommand(AssetLibraryWindowViewModel viewModel)
        {
            assetLibraryWindowViewModel = viewModel;
            Image = StockResources.GetSharedImage(StockImages.VolumeIcon16);
            audioManager = ContainerFactoryBase.Container.Resolve<IAiAudioManager>();
        }

        protected override async Task OnExecuteAsync(params object[] values)
        {
            if (Features.NewAiAudioDialog.IsAvailable())
            {
                await audioManager
                    .LaunchDialogAsync(
                        MainForm.Handle,
                        new AiAudioDialogLaunchOptions(AiAudioServiceType.AzureTts, AiAudioDialogLaunchMode.InsertNewAudio))
                    .ConfigureAwait(false);

                return;
            }

            using (var undoGroup = assetLibraryWindowViewModel.BeginUndoGroup(global::ElbeLia.AssetLibrary.Properties.Resources.ReplaceSoundTransactionName))
            {
                var assets = await ((IAiAudioProvider)AiCommand).GetAudioAssetsAsync(SelectedAsset)
                    .ConfigureAwait(true);

                // An empty result dispatches nothing, though the undo group is still opened and
                // disposed.
                if (assets.Any())
                {
                    ProcessAssets(assets);
                }
            }
        }

        protected virtual void ProcessAssets(IList<IAsset> assets) =>
            Messages.Dispatch(new AssetsImportedEventArgs(assets.ToArray()));

        protected override void OnUpdate()
        {
        }
    }
}
