/*
 * Lists plain, audio, video and vector assets, each declared as a permitted child type under the
 * mediaLst schema name; cloning keeps the concrete type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media;

/// <summary>
/// Represents a collection of asset elements.
/// </summary>
[Schema(name: "mediaLst")]
[ChildElementInfo(elementType: typeof(AssetModel))]
[ChildElementInfo(elementType: typeof(AudioAssetModel))]
[ChildElementInfo(elementType: typeof(VideoAssetModel))]
[ChildElementInfo(elementType: typeof(VectorAssetModel))]
public sealed class AssetListModel : ModelCompositeElement
{
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AssetListModel>(deep);
}
