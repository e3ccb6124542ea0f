/*
 * Removes a result slide of a given type as one undoable step and creates new slides in the scene.
 */
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Undo;

namespace ElbeLia.Quizmaker.Project
{
    public sealed partial class ResultScene
    {
        /// <summary>
        /// Each slide is cast to IStorylineSlideBase by the foreach. Only the first slide whose
        /// results interaction has the requested type is handled; if none match, nothing changes.
        /// </summary>
        public void RemoveResultSlide(ResultSlideType resultSlideType)
        {
            foreach (IStorylineSlideBase slide in Slides)
            {
                IResultsInteraction resultsInteraction = slide.GetInteraction() as IResultsInteraction;
                if (resultsInteraction != null)
                {
                    if (resultsInteraction.ResultSlideType == resultSlideType)
                    {
                        using (IUndoGroup g = UndoManager.BeginUndoGrouping(string.Empty))
                        {
                            // Slides and the quiz manager are registered before either is changed,
                            // so one undo restores the slide and its quiz together.
                            g.Add(Slides);
                            g.Add(((Story)Project).QuizManager);
                            IQuiz quiz = resultsInteraction.GetQuiz();
                            if (quiz != null)
                            {
                                quiz.RemoveQuiz();
                            }
                            Slides.Remove((ISlide)slide);
                        }
                        // The loop ends right after Slides is modified, so enumeration does not
                        // continue over the changed collection.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to the slide collection, which creates and returns the new slide.
        /// </summary>
        public ISlide NewSlide()
        {
            return Slides.New();
        }
    }
}
