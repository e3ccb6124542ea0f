/*
 * Adds quiz membership to a slide row as an include checkbox. The checkbox is read from the quiz's
 * question IDs at construction and written back by SaveData. The quiz also keeps per-item
 * exclusion lists, which SaveData updates in step with the question IDs.
 */
using Zaldaren.Dialogs;
using Zaldaren.Properties;
using ElbeLia.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Publish;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    public class GridListSlideQuizzingTranslator : GridListSlideTranslator
    {
        public const string DataIdQuestionIncludeInQuiz = "questionIncludeInQuiz";
        public const string DataIdQuestionAction = "questionAction";

        /// <summary>
        /// Appended as an extra column after the include checkbox. Nothing in this class sets or
        /// reads its value.
        /// </summary>
        protected GridListItemValue glivAction = new GridListItemValue(DataIdQuestionAction);
        protected GridListItemValue glivIncludeInQuiz = new GridListItemValue(DataIdQuestionIncludeInQuiz);
        protected IQuiz quiz;

        public GridListSlideQuizzingTranslator(ISlide slide, IQuiz quiz) : base(slide)
        {
            this.quiz = quiz;
            Load();
        }

        public override GridListItemValues Values
        {
            get {
                GridListItemValues livs = base.Values;
                livs.Add(glivIncludeInQuiz);
                livs.Add(glivAction);
                return livs;
            }
        }
        
        public IQuiz CurrentQuiz { get; set; }

        /// <summary>
        /// Runs once, from the constructor, so the checkbox reflects the quiz as it was when the
        /// row was made. The slide's Guid is matched against every question ID.
        /// </summary>
        private void Load()
        {
            glivIncludeInQuiz.Value = false;
            foreach (Guid id in quiz.GetQuestionIDs())
            {
                if (id == Slide.Guid)
                {
                    glivIncludeInQuiz.Value = true;
                }
            }
        }

        /// <summary>
        /// Acts only when the checkbox and the quiz disagree, so repeated saves neither add an ID
        /// twice nor touch the exclusions again. Adding a question also removes this quiz from the
        /// item's exclusion list, and removing one adds it.
        /// </summary>
        public virtual void SaveData()
        {
            Guid id = Slide.Guid;
            List<Guid> ids = quiz.GetQuestionIDs();
            if ((bool)glivIncludeInQuiz.Value)
            {
                if (!ids.Contains(id))
                {
                    quiz.AddQuestionID(id);
                    // When the slide has an interaction, that interaction, cast to IQuizzableItem,
                    // carries the exclusion. A question bank slide without an interaction carries
                    // it itself. Any other slide only changes the ID list.
                    if (Interaction != null)
                    {
                        ((IQuizzableItem)Interaction).RemoveExcludeFromQuizID(quiz.Guid);
                    }
                    else if (Slide is IQuestionBankSlide questionbankslide)
                    {
                        questionbankslide.RemoveExcludeFromQuizID(this.quiz.Guid);
                    }
                }
            }
            else
            {
                if (ids.Contains(id))
                {
                    quiz.RemoveQuestionID(id);
                    if (Interaction != null)
                    {
                        ((IQuizzableItem)Interaction).AddExcludeFromQuizID(quiz.Guid);
                    }
                    else if (Slide is IQuestionBankSlide questionbankslide)
                    {
                        questionbankslide.AddExcludeFromQuizID(quiz.Guid);
                    }
                }
            }
        }
    }
}
