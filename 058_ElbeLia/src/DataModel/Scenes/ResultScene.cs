/*
 * Represents a quiz story's results scene, exposing to the player at most one of its slides and
 * transcripts, chosen from the quiz manager's settings. Slides and transcripts are filtered the
 * same way. It can also remove results slides and the quizzes behind their results interactions,
 * either all quizzes at once or one slide of a given result type inside an undo group.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Player;
using ElbeLia.DataModel.Storyline;
using ElbeLia.Slides;

namespace ElbeLia.DataModel.Scenes
{
    [Serializable]
    public sealed class ResultScene : SimulationScene<ResultSceneModel>, IResultScene
    {

        public const string ResultSceneName = "ResultScene";

        internal ResultScene() : base(new ResultSceneModel())
        {

        }

        internal ResultScene(ResultSceneModel model) : base(model)
        {
        }

        /// <summary>
        /// Returns an empty list unless the quiz manager has ShowResult set and the base yields
        /// exactly two slides; then index 0 is used for a Survey quiz and index 1 for any other
        /// type. E.g. a non-survey quiz with two slides gets only the second. Project is taken as a
        /// Story.
        /// </summary>
        public override IList<IPlayerSlide> GetSlides(IPlayerService service)
        {
            List<IPlayerSlide> slides = new List<IPlayerSlide>();

            var story = Project as Story;
            if (story.QuizManager.ShowResult)
            {
                var allslides = base.GetSlides(service);
                if (allslides.Count == 2)
                {
                    if (story.QuizManager.QuizType == QuizType.Survey)
                    {
                        slides.Add(allslides[0]);
                    }
                    else
                    {
                        slides.Add(allslides[1]);
                    }
                }
            }
            return slides;
        }

        /// <summary>
        /// Same selection as GetSlides, applied to the base transcripts: none unless ShowResult is
        /// set and there are exactly two, then the first for Survey, otherwise the second.
        /// </summary>
        public override IList<IPlayerTranscript> Transcripts
        {
            get
            {
                var trancripts = new List<IPlayerTranscript>();

                var story = Project as Story;
                if (story.QuizManager.ShowResult)
                {
                    var alltranscripts = base.Transcripts;
                    if (alltranscripts.Count == 2)
                    {
                        if (story.QuizManager.QuizType == QuizType.Survey)
                        {
                            trancripts.Add(alltranscripts[0]);
                        }
                        else
                        {
                            trancripts.Add(alltranscripts[1]);
                        }
                    }
                }
                return trancripts;
            }
        }

        /// <summary>
        /// These scenes don't need are a part of translation so we prevent them from being exported for translation
        /// </summary>
        public override bool ExportNameForTranslation => false;

        /// <summary>
        /// Calls RemoveQuiz on the quiz behind each slide's results interaction, skipping slides
        /// without one; the slides stay in the scene and no undo group is opened.
        /// </summary>
        public void RemoveResultSlideQuizzesFromQuizManager()
        {
            // iterate over all this slides
            foreach (var slide in Slides)
            {
                // is this asset is for the quiz manager
                IQuiz quiz = ((slide as IStorylineSlideBase)?.GetInteraction() as Shapes.Interactions.IResultsInteraction)?.GetQuiz();
                if (quiz == null)
                    continue;

                quiz.RemoveQuiz();
            }
        }

        #region Serialization

        ResultScene(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion



        /// <summary>
        /// Removes the first slide whose results interaction has the given type, together with its
        /// quiz, as one undo group; nothing happens if no slide matches.
        /// </summary>
        public void RemoveResultSlide(ResultSlideType resultSlideType)
        {
            // iterate over all this slides
            foreach (var slide in Slides)
            {
                // is this asset is for the quiz manager
                Shapes.Interactions.IResultsInteraction resultInteraction = (slide as IStorylineSlideBase)?.GetInteraction() as Shapes.Interactions.IResultsInteraction;
                if (resultInteraction == null)
                    continue;

                // is this the right result type
                if (resultInteraction.ResultSlideType != resultSlideType)
                    continue;

                // remove it wrapped in an undo
                using (var undo = UndoManager.BeginUndoGrouping())
                {
                    // Both are registered before anything changes, so one undo restores the slide
                    // list and the quiz manager together.
                    undo.Add(Slides);
                    undo.Add(((Story)Project).QuizManager);
                    resultInteraction.GetQuiz()?.RemoveQuiz();
                    this.Slides.Remove(slide);

                    // Stops right after removing from Slides, the collection being enumerated, so
                    // at most one slide is removed per call.
                    break;
                }

            }
        }

        /// <summary>
        /// Delegates slide creation to the Slides collection.
        /// </summary>
        public ISlide NewSlide()
        {
            return Slides.New();
        }
    }
}
