/*
 * Wraps one question GUID as a leaf element; the GuidValue constructor stores it in the inherited
 * Value, and the parameterless constructor sets nothing.
 */
using Zaldaren.DataModel.SimpleTypes;




namespace Zaldaren.DataModel.Storyline.Quiz
{
    [Schema("item")]
    public sealed class QuestionIdModel : ModelLeafValueElement<Zaldaren.DataModel.SimpleTypes.GuidValue>
    {
        public QuestionIdModel(GuidValue value)
        {
            Value.Value = value;
        }

        public QuestionIdModel()
        {
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionIdModel>(deep);
        }
    }
}
