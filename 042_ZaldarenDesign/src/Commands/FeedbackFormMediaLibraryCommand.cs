/*
 * Supplies replacement audio from the media library. The presenter's audio insertion is used, and
 * the first inserted asset is returned.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.Resources;

using Autofac;

namespace Zaldaren.Design.Commands;

public class FeedbackFormMediaLibraryCommand : FeedbackFormAudioCommand
{
    public override string Text
        => Design.Properties.Resources.MediaLibraryDotDotDot;

    public FeedbackFormMediaLibraryCommand()
        => Image = StockResources.GetSharedImage(StockImages.LibraryMenuItem);

    protected override Task<IAsset?> GetReplacementAudioAsync()
    {
        // The presenter is resolved once and cached in the field for later executions.
        assetLibraryPresenter ??= ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();

        IReadOnlyList<AssetInfo>? insertedAssets = assetLibraryPresenter.InsertAudio();

        // A null or empty result from InsertAudio yields a null asset, so the base command opens
        // nothing.
        return Task.FromResult<IAsset?>(insertedAssets?.FirstOrDefault()?.Asset);
    }

    private IAssetLibraryPresenter? assetLibraryPresenter;
}
