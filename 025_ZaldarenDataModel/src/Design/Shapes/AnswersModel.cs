/*
 * Abstract composite declaring AnswerModel as its child element type.
 */
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(AnswerModel))]
    public abstract class AnswersModel : ModelCompositeElement
    {
    }
}
