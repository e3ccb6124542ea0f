/*
 * Per-application hooks for the designer: the question side panel and control factory, ribbon XML,
 * the left-panel and form-view decisions for a shape container, and creating a new slide.
 */
using Zaldaren.Design.Questions;
namespace Zaldaren.Design;

public interface IApplicationRules
{
    IQuestionSidePanel QuestionSidePanel { get; }

    IQuestionControlFactory QuestionControlFactory { get; }

    string RibbonXml { get; }

    bool ShouldDisplayLeftPanel(IShapeContainer shapeContainer);
    bool ShowInFormViewWhenChangingSlide(IShapeContainer shapeContainer);
    ISlide CreateNewSlide();
}
