/*
 * Creates a question control for a given interaction shape.
 */
using Zaldaren.Design.Shapes;

namespace Zaldaren.Design.Questions
{
    public interface IQuestionControlFactory
    {
        IQuestionControl CreateQuestionControl(IInteraction interaction);
    }
}
