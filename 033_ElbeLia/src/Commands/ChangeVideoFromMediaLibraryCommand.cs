/*
 * Supplies the replacement video for a change-video action from the media library.
 * GetReplacementVideoAsync finds the asset behind the selected video shapes, asks the asset
 * library presenter to pick a replacement, and wraps the chosen asset in a VideoResult. The
 * presenter is resolved from the Autofac container on first use and kept in a field for later
 * calls. All the work runs synchronously, and the returned task is already complete.
 */
using System;
using System.Threading.Tasks;

namespace ElbeLia.Commands
{
    using Zaldaren.Collections.Generic;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.Shapes.Controls;
    using Zaldaren.Design.Video;
    using Zaldaren.Configuration;
    using Zaldaren.Enums;
    using Zaldaren.Model;
    using Zaldaren.Resources;
    using ElbeLia.Properties;
    using Resources = ElbeLia.Properties.Resources;
    using Zaldaren.Windows.Forms;
    using System.Linq;
    using Autofac;
    using VideoImportSource = Zaldaren.Design.Video.VideoImportSource;

    internal class ChangeVideoFromMediaLibraryCommand : ChangeVideoCommand
    {
        private IAssetLibraryPresenter assetLibraryPresenter;

        public override string Text => Resources.InsertFromMediaLibraryCommandText;

        protected ChangeVideoFromMediaLibraryCommand()
        {
            Events = ProjectEvent.None;
            Image = StockResources.GetSharedImage(StockImages.VideoAdd32);
        }

        protected override VideoImportSource ImportSource => VideoImportSource.MediaLibrary;

        protected override Task<VideoResult?> GetReplacementVideoAsync()
        {
            if (this.assetLibraryPresenter is null)
            {
                this.assetLibraryPresenter = ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();
            }

            // A null replacement ends the call with a null result instead of a VideoResult.
            var replacement = assetLibraryPresenter.ReplaceVideo(ReplaceableVideoAsset);
            if (replacement is null) { return Task.FromResult<VideoResult?>(null); }

            return Task.FromResult<VideoResult?>(new VideoResult(replacement.Asset, null));
        }

        public static IAsset ReplaceableVideoAsset
        {
            get
            {
                var currentSlide = ProjectProvider.CurrentSlideBase;
                var selectedVideos = currentSlide.Shapes.Selected;
                // Selected shapes that are not IVideoShape are dropped, so a mixed selection
                // contributes only its videos' guids. GetConsistentValue receives Guid.Empty as
                // its fallback argument, and the guid it returns is looked up among the slide's
                // assets.
                var assetGuids = selectedVideos.OfType<IVideoShape>().Select(shape => shape.AssetLibraryAssetGuid).ToList();
                return currentSlide.Assets.FindAsset(assetGuids.GetConsistentValue(Guid.Empty));
            }
        }
    }
}
