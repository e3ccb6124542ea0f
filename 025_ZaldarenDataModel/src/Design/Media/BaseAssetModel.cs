namespace Zaldaren.DataModel.Design.Media;

using System;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;

/// <summary>
/// Root of all asset models; every asset carries a type and a display name and is a collection
/// item.
/// </summary>
public abstract class BaseAssetModel : CollectionItemModel
{
    /// <summary>
    /// Gets or sets the type of the asset.
    /// </summary>
    [Schema(name: "type")]
    public EnumValue<AssetType> Type { get; set; } = AssetType.Unknown;

    /// <summary>
    /// Gets or sets the display name of the asset.
    /// </summary>
    [Schema(name: "displayName")]
    public StringValue DisplayName { get; set; } = String.Empty;
}
