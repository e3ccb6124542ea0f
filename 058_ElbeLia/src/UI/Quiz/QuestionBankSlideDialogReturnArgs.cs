/*
 * Holds two public fields, a slide and a question bank scene, and has no behavior.
 */
using Zaldaren.Design;
using ElbeLia.Quiz;

namespace ElbeLia.UI.Quiz;

public sealed class QuestionBankSlideDialogReturnArgs
{
    public ISlide EditQuestionSlide;
    public IQuestionBankScene EditBankScene;
}
