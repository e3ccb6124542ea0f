using Zaldaren.Design;

namespace ElbeLia.AssetLibrary.Scope
{
    /// <summary>
    /// A scope whose users of an asset can be pointed at a replacement asset.
    /// </summary>
    internal interface IAssetLibraryReplaceableItem
    {
        void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo);
    }
}
