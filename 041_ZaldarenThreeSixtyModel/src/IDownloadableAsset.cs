/*
 * An asset with a download type and a versioned URI, plus a settable metadata flag.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface IDownloadableAsset : IAsset
    {
        DownloadableAssetType DownloadableAssetType { get; }
        VersionedUri Uri { get; }
        bool KeepMetaData { get; set; }
        
    }
}
