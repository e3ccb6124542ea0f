/*
 * Holds a question bank scene's draw settings, whether to randomize and how many questions to
 * include, which default to false and -1.
 */
namespace Zaldaren.DataModel.Storyline.Quiz
{
    [Schema("bankProps")]
    public sealed class QuestionBankScenePropertiesModel : Design.CollectionItemModel
    {
        [Schema("rand")]
        public SimpleTypes.BooleanValue Randomize { get; set; } = false;

        [Schema("include")]
        public SimpleTypes.Int32Value IncludeCount { get; set; } = -1;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionBankScenePropertiesModel>(deep);
        }
    }
}
