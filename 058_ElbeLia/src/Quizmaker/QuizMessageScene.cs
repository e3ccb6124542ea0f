/*
 * Message scene that supplies the quiz's prompt slides to the player. It adds an invalid-input
 * prompt and both print prompt variants, keyed by this scene's id. A timer prompt is added too
 * when the LMS result quiz is timed and its result slide still exists in the current project.
 * While the service is scrubbing, the scene supplies no slides at all.
 */
using Zaldaren;
using Zaldaren.Design.Publish;
using Zaldaren.Player;
using ElbeLia.Publish;
using System.Collections.Generic;

namespace ElbeLia.Quizmaker;

internal sealed class QuizMessageScene : MessageScene
{
    private readonly IQuizManager quizManager;

    public QuizMessageScene(string messageSceneName, IQuizManager quizManager) : base(messageSceneName)
    {
        this.quizManager = quizManager;
    }

    public override IList<IPlayerSlide> GetSlides(IPlayerService service)
    {
        var slides = new List<IPlayerSlide>();

        if (!service.Scrubbing)
        {
            // The order in which these slides are added is important, so do not alter.

            slides.Add(new InvalidPromptSlide());
            slides.Add(QuizmakerPrintPromptSlide.CreateShowQuizReviewPrintPromptSlide(CommonUtils.GetUniqueKey(this.Id)));
            slides.Add(QuizmakerPrintPromptSlide.CreateDoNotShowQuizReviewPrintPromptSlide(CommonUtils.GetUniqueKey(this.Id)));

            var quiz = this.quizManager.GetLMSResultSlideQuiz();
            // Both conditions must hold. A timed quiz whose result slide guid no longer resolves
            // to a slide gets no timer prompt.
            if (quiz.Timed && StoryFile.CurrentProject.GetSlide(quiz.ResultSlideGuid) is not null)
            {
                slides.Add(new TimerPromptSlide(StoryFile.CurrentProject, quiz));
            }
        }

        return slides;
    }
}
