/*
 * Groups ResultQuestionDataModel children under dataLst and adds nothing beyond a clone that keeps
 * its concrete type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [ChildElementInfo(typeof(ResultQuestionDataModel))]
    [Schema("dataLst")]
    public sealed class ResultQuestionDataListModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ResultQuestionDataListModel>(deep);
        }
    }
}
