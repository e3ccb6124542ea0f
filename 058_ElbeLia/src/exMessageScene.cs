/*
 * Supplies the player with the prompt slides for a message scene, using the quiz manager given at
 * construction to add one timer prompt per qualifying quiz.
 */
using System.Collections.Generic;
using Zaldaren.Design.Publish;
using Zaldaren.Player;
using ElbeLia.Publish;

namespace ElbeLia
{
    internal sealed class exMessageScene : MessageScene
    {
        private readonly IQuizManager quizManager;

        public exMessageScene(string messageSceneName, IQuizManager quizManager) : base(messageSceneName)
        {
            this.quizManager = quizManager;
        }

        public override IList<Zaldaren.Player.IPlayerSlide> GetSlides(IPlayerService service)
        {
            var slides = new List<Zaldaren.Player.IPlayerSlide>();

            // While scrubbing, the list is empty; otherwise the invalid and print prompts come
            // first, then a timer prompt for each non-null timed quiz whose result slide exists in
            // StoryFile.CurrentProject, in GetQuizzes order.
            if (!service.Scrubbing)
            {
                slides.Add(new InvalidPromptSlide());
                slides.Add(new PrintPromptSlide());

                var quizzes = quizManager.GetQuizzes();

                foreach (Zaldaren.Design.Publish.IQuiz quiz in quizzes)
                {
                    if (quiz != null && quiz.Timed && StoryFile.CurrentProject.GetSlide(quiz.ResultSlideGuid) != null)
                    {
                        slides.Add(new TimerPromptSlide(StoryFile.CurrentProject, quiz));
                    }
                }
            }

            return slides;
        }
    }
}
