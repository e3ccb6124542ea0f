/*
 * Wraps one asset list child, exposed as Files; ThemeAssetsModel reuses this shape under another
 * schema name.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Media;

[Schema(name: "mediaLst")]
[ChildElementInfo(elementType: typeof(AssetListModel))]
public class AssetsModel : ModelCompositeElement
{
    public AssetListModel Files
    {
        get => this.GetElement<AssetListModel>();
        set => this.SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<AssetsModel>(deep);
}
