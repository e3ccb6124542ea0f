/*
 * Models the "sldIdLst" composite element, whose declared child type is SlideIdModel; cloning
 * returns a SlideIdListModel so copies keep this type.
 */
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Slides
{
    [ChildElementInfo(typeof(SlideIdModel))]
    [Schema("sldIdLst")]
    public class SlideIdListModel : ModelCompositeElement
    {
        #region Implementation 

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<SlideIdListModel>(deep);
        }

        #endregion
    }
}
