/*
 * Edits whether another quiz's results slide feeds into the current quiz, and with what weight, by
 * reading and writing the quiz's ResultsDataList entry keyed by the slide's Guid. The constructor
 * loads the two values from that entry, Values exposes them to the grid after the base columns,
 * and SaveData writes them back.
 */
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using ElbeLia.Quiz;
using Zaldaren.Windows.Forms;
using System;
using System.Collections.Generic;

namespace ElbeLia.UI.Interaction.FormView
{
    public sealed class GridListResultsSlideTranslator : GridListSlideQuizzingTranslator
    {
        public const string dataIDResultIncludeInQuiz = "resultIncludeInQuiz";
        public const string dataIDResultWeight = "resultWeight";

        /// <summary>
        /// Field initializers run before the base constructor, so these values exist before base
        /// Load runs.
        /// </summary>
        private GridListItemValue glivIncludeResultInQuiz = new GridListItemValue(dataIDResultIncludeInQuiz);
        private GridListItemValue glivResultWeight = new GridListItemValue(dataIDResultWeight);

        public GridListResultsSlideTranslator(ISlide slide, IQuiz quiz) : base(slide, quiz)
        {
            // Defaults used when the quiz holds no entry for this slide: excluded, weight 10.
            glivIncludeResultInQuiz.Value = false;
            glivResultWeight.Value = 10;

            var data = quiz.ResultsDataList.GetDataFromId(slide.Guid);
            if (data != null)
            {
                glivIncludeResultInQuiz.Value = true;
                glivResultWeight.Value = data.Weight;
            }
        }

        public override GridListItemValues Values
        {
            get
            {
                GridListItemValues vals = base.Values;
                vals.Add(glivIncludeResultInQuiz);
                vals.Add(glivResultWeight);
                return vals;
            }
        }

        /// <summary>
        /// Replaces the base SaveData: only the results entry is added, updated or removed, and
        /// question IDs are not touched.
        /// </summary>
        public override void SaveData()
        {
            var guid = this.Slide.Guid;

            var data = quiz.ResultsDataList.GetDataFromId(guid);
            var weight = (int)(glivResultWeight.Value);

            if ((bool)glivIncludeResultInQuiz.Value)
            {
                // A new entry is added only when none exists for the Guid, so saving twice never
                // duplicates it.
                if (data == null)
                {
                    data = new ResultQuestionData(guid, weight);
                    quiz.ResultsDataList.Add(data);
                }

                // The weight is written on every save, covering both a new and an existing entry.
                data.Weight = weight;
            }
            else
            {
                if (data != null)
                    quiz.ResultsDataList.Remove(data);
            }
        }
    }
}
