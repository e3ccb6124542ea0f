using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    /// <summary>
    /// One question a result slide counts: the question's id and its weight, written as "data"
    /// inside "dataLst".
    /// </summary>
    [Schema("data")]
    public sealed class ResultQuestionDataModel : CollectionItemModel
    {
        [Schema("id")]
        public GuidValue Id { get; set; } = System.Guid.Empty;

        [Schema("weight")]
        public Int32Value Weight { get; set; } = 0;

        protected override ModelElement CloneModel(bool deep) => CloneModel<ResultQuestionDataModel>(deep);
    }
}
