/*
 * Models a short-answer control's list of correct answers: an answerLst composite whose declared
 * children are answer text leaves. Each class overrides CloneModel with its own type.
 */
using Zaldaren.DataModel.Design.Shapes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Shapes.Controls
{
    [Schema("answer")]
    public sealed class ShortAnswerCorrectAnswerModel : ModelLeafTextElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShortAnswerCorrectAnswerModel>(deep);
        }
    }

    [ChildElementInfo(typeof(ShortAnswerCorrectAnswerModel))]
    [Schema("answerLst")]
    public sealed class ShortAnswerCorrectAnswersModel : ModelCompositeElement
    {
        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ShortAnswerCorrectAnswersModel>(deep);
        }
    }
}
