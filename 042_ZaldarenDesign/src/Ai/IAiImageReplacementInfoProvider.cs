/*
 * Fetches replacement image info asynchronously, optionally for an existing asset.
 */
using System.Threading.Tasks;
using Zaldaren.Design.Commands;

namespace Zaldaren.Design.Ai;

public interface IAiImageReplacementInfoProvider
{
    Task<ReplacementImageInfo> GetReplacementImageInfoAsync(IAsset existingAsset = null);
}
