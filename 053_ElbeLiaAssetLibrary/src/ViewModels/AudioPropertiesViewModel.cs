using ElbeLia.AssetLibrary.Internal;
using ElbeLia.AssetLibrary.Metadata;

namespace ElbeLia.AssetLibrary.ViewModels;

/// <summary>
/// The audio pane: the selected sound's metadata. Written from its callers.
/// </summary>
internal sealed class AudioPropertiesViewModel : AssetPropertiesViewModelBase
{
    public override AssetLibraryItemType ItemType => AssetLibraryItemType.Audio;

    public AssetLibraryAudioMetadata Metadata => SelectedItem?.Metadata as AssetLibraryAudioMetadata;
}
