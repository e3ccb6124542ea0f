/*
 * Lets a caller select several assets in one call.
 */
using Zaldaren.Design;

namespace ElbeLia.AssetLibrary.Internal
{
    internal interface IMultiSelector
    {
        void SelectAssets(params IAsset[] assets);
    }
}
