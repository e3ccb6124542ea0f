/*
 * Holds horizontal GuideModel entries, each carrying an integer position, and clones as its own
 * type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Guides;

[Schema(name: "horz")]
[ChildElementInfo(elementType: typeof(GuideModel))]
public sealed class HorizontalGuidesModel : ModelCompositeElement
{
    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<HorizontalGuidesModel>(deep);
}
