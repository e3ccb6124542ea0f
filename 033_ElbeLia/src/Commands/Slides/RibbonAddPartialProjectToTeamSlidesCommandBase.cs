/*
 * Base for the partial add-to-team-slides commands. It gives them the container's included-slides
 * service and a switch for question wording that depends on the view.
 */
using Zaldaren.Design;
namespace ElbeLia.Commands.Slides;

using Autofac;
using Zaldaren.Configuration;
using Design;
using Zaldaren.Design.Commands;
using TeamSlides;

abstract class RibbonAddPartialProjectToTeamSlidesCommandBase : TeamSlidesCommand
{
    protected static IIncludedSlides IncludedSlides => ContainerFactoryBase.Container.Resolve<IIncludedSlides>();

    protected bool UseQuestionText
    {
        get
        {
            var view = View;
            if (view == Zaldaren.Design.UI.ViewType.QuestionBreak)
            {
                return true;
            }
            if (view != Zaldaren.Design.UI.ViewType.Task && view != Zaldaren.Design.UI.ViewType.QuestionBanks)
            {
                return false;
            }

            var slide = (ProjectProvider.CurrentSlide as IShapeContainer)?.Scene;

            // In Task or QuestionBanks view this is true only when the current slide's scene is a
            // question bank scene. A slide that is not a shape container yields null, and so
            // false.
            return slide is Quiz.IQuestionBankScene;
        }
    }
}
