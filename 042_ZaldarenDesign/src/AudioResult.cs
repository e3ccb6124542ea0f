/*
 * Holds asset info and an optional display name, which is null when omitted, both set only at
 * construction.
 */
namespace Zaldaren.Design;

public struct AudioResult(AssetInfo assetInfo, string? displayName = null)
{
    public AssetInfo AssetInfo { get; } = assetInfo;
    public string? DisplayName { get; } = displayName;
}
