/*
 * Container element written as layoutIdLst. Its children are LayoutIdModel entries, and it adds
 * only type-specific cloning.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Themes;

[ChildElementInfo(typeof(LayoutIdModel))]
[Schema("layoutIdLst")]
public sealed class LayoutIdListModel : ModelCompositeElement
{
    protected override ModelElement CloneModel(bool deep)
    {
        return CloneModel<LayoutIdListModel>(deep);
    }
}
