using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Enums;

/// <summary>
/// The asset type spelt as words, for analytics and data URIs ("Jpeg", "Large Mp4"), through the
/// enum wording that the 360 model keeps.
/// </summary>
public static class AssetTypeExtensions
{
    public static string ToHumanReadableString(this AssetType assetType) =>
        HumanReadableStringExtensions.ToHumanReadableString(assetType);
}
