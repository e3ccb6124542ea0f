/*
 * Holds GuideModel children under the vert element and clones itself as its own type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Guides
{
    [ChildElementInfo(typeof(GuideModel))]
    [Schema("vert")]
    public sealed class VerticalGuidesModel : ModelCompositeElement
    {

        /// <inheritdoc />
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<VerticalGuidesModel>(deep);
        }
    }
}
