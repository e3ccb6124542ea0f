/*
 * Holds ExtendedTimeModel entries under "extTmLst". TimeCollectionItemModel uses this type and
 * reports no content for it when it has no children.
 */
using Zaldaren.DataModel.Design;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("extTmLst")]
    [ChildElementInfo(typeof(ExtendedTimeModel))]
    public sealed class ExtendedTimeListModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ExtendedTimeListModel>(deep);
        }
    }
}
