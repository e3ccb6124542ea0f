/*
 * A container of ExtendedTimeModel children under "extTmLst"; it declares that one child type and
 * adds only a typed clone.
 */
using Zaldaren.DataModel.Design;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Timeline
{
    [Schema("extTmLst")]
    [ChildElementInfo(typeof(ExtendedTimeModel))]
    public sealed class ExtendedTimeList : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ExtendedTimeList>(deep);
        }
    }
}
