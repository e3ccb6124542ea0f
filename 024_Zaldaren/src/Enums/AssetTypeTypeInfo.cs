using System;
using Zaldaren.Package;

namespace Zaldaren.Enums;

/// <summary>
/// The media part kind that an asset of each type is stored in.
/// </summary>
public static class AssetTypeTypeInfo
{
    /// <summary>
    /// The media part kinds carry the names of the asset types they store (Png, Jpeg, Mp3 ...);
    /// a type without a media part of its own gives Unknown.
    /// </summary>
    public static MediaDataPartType GetMediaDataPartType(AssetType assetType) =>
        Enum.TryParse(assetType.ToString(), out MediaDataPartType partType) ? partType : MediaDataPartType.Unknown;
}
