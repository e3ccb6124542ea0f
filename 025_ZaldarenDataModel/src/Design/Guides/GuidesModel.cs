/*
 * Groups guide lines into one vertical and one horizontal container, each reached through a typed
 * accessor over the element's children and cloned as this type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Guides;

[Schema(name: "guideLst")]
[ChildElementInfo(elementType: typeof(VerticalGuidesModel))]
[ChildElementInfo(elementType: typeof(HorizontalGuidesModel))]
public sealed class GuidesModel : CollectionItemModel
{
    /// <summary>
    /// Both containers are read with GetElement, so neither is marked as optional.
    /// </summary>
    public VerticalGuidesModel VerticalGuides
    {
        get => this.GetElement<VerticalGuidesModel>();
        set => this.SetElement(value);
    }

    public HorizontalGuidesModel HorizontalGuides
    {
        get => this.GetElement<HorizontalGuidesModel>();
        set => this.SetElement(value);
    }

    protected override ModelElement CloneModel(bool deep)
        => this.CloneModel<GuidesModel>(deep);
}
