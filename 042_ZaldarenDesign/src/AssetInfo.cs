/*
 * Pairs an asset with the consumers that use it, and starts with an empty consumer list when only
 * the asset is given.
 */
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Shapes;
using Zaldaren.Model;

namespace Zaldaren.Design;

public sealed class AssetInfo
{
    public IAsset Asset { get; }

    public IList<IAssetConsumer> Consumers { get; }
    
    internal AssetInfo(IAsset asset) : this(asset, [])
    {
    }

    public AssetInfo(IAsset asset, IList<IAssetConsumer> consumers)
    {
        Asset = asset;
        Consumers = consumers;
    }
}
