/*
 * Kinds of slide given to AI input, from plain slides to question bank slides.
 */
namespace Zaldaren.Design.Ai;

public enum AiSlideInputType
{
    Slide,
    Question,
    MultipleChoiceQuestion,
    MultipleResponseQuestion,
    Results,
    SlideDraw,
    QuestionBankSlide
}
