using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model.AssetUnwatermark;

/// <summary>
/// Removes the watermark from an asset in the user's own asset library.
/// </summary>
public interface IAssetLibraryUnwatermark
{
    /// <summary>
    /// The cancellation token has no default, so every caller has to pass one.
    /// </summary>
    Task<AssetUnwatermarkResult> UnwatermarkAssetAsync(string assetId, System.Threading.CancellationToken cancellationToken);
}
