/*
 * Holds one row's results settings for a quiz: whether the slide's results count in the quiz, and
 * with what weight. The constructor reads the quiz's results data for the slide. Values adds both
 * settings after the question columns, and SaveData writes the edited settings back.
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
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Publish;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    public sealed class GridListResultsSlideTranslator : GridListSlideQuizzingTranslator
    {
        public const string DataIdResultIncludeInQuiz = "resultIncludeInQuiz";
        public const string DataIdResultWeight = "resultWeight";

        private readonly GridListItemValue glivIncludeResultInQuiz = new GridListItemValue(DataIdResultIncludeInQuiz);
        private readonly GridListItemValue glivResultWeight = new GridListItemValue(DataIdResultWeight);

        public GridListResultsSlideTranslator(ISlide slide, IQuiz quiz) : base(slide, quiz)
        {
            // The defaults are unchecked with weight 10. Existing results data for the slide's
            // Guid overrides both, so a stored weight of 25 gives a checked row that shows 25.
            glivIncludeResultInQuiz.Value = false;
            glivResultWeight.Value = 10;
            IResultQuestionData d = quiz.ResultsDataList.GetDataFromId(slide.Guid);
            if (d != null)
            {
                glivIncludeResultInQuiz.Value = true;
                glivResultWeight.Value = d.Weight;
            }
        }

        public override GridListItemValues Values
        {
            get
            {
                GridListItemValues livs = base.Values;
                livs.Add(glivIncludeResultInQuiz);
                livs.Add(glivResultWeight);
                return livs;
            }
        }

        /// <summary>
        /// A checked row creates results data when none exists, then sets the weight in either
        /// case. An unchecked row removes any existing entry. Saving twice with no edits leaves the
        /// list as it was.
        /// </summary>
        public override void SaveData()
        {
            Guid id = Slide.Guid;

            IResultQuestionData data = quiz.ResultsDataList.GetDataFromId(id);
            // The cast expects the weight cell to hold a boxed int.
            int newValue = (int)glivResultWeight.Value;
            if ((bool)glivIncludeResultInQuiz.Value)
            {
                if (data == null)
                {
                    data = new ResultQuestionData(id, newValue);
                    quiz.ResultsDataList.Add(data);
                }

                data.Weight = newValue;
            }
            else
            {
                if (data != null)
                {
                    quiz.ResultsDataList.Remove(data);
                }
            }
        }
    }
}
