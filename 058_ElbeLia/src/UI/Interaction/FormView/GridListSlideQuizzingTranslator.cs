/*
 * Adds quiz membership to a slide row: an include-in-quiz checkbox and an action column. The
 * checkbox starts from whether the quiz's question IDs contain the slide's Guid, and SaveData
 * reconciles the quiz list with the checkbox. When membership changes, it also keeps the slide's
 * exclude-from-quiz list in step, on the interaction when the slide has one and otherwise on a
 * question bank slide. A private helper restyles text as small grey italic and caches the last
 * result.
 */
using System;
using System.Linq;
using Zaldaren.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Design;
using System.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Enums;
using ElbeLia.Quiz;
using ElbeLia.Shared;
using ElbeLia.Shapes;
using Zaldaren.Design.Publish;
using Zaldaren.Windows.Forms.Internal;
using ElbeLia.Properties;
using ElbeLia.Slides;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;

namespace ElbeLia.UI.Interaction.FormView
{
    public class GridListSlideQuizzingTranslator : GridListSlideTranslator
    {
        protected IQuiz quiz;

        public GridListSlideQuizzingTranslator(ISlide slide, IQuiz quiz) : base(slide)
        {
            this.quiz = quiz;
            // Called after the base constructor, so Slide is already set when the quiz's question
            // IDs are checked.
            Load();
        }

        // dataids
        public const string dataIDQuestionIncludeInQuiz = "questionIncludeInQuiz";
        public const string dataIDQuestionAction = "questionAction";

        protected GridListItemValue glivIncludeInQuiz = new GridListItemValue(dataIDQuestionIncludeInQuiz);
        protected GridListItemValue glivAction = new GridListItemValue(dataIDQuestionAction);

        private void Load()
        {
            this.glivIncludeInQuiz.Value = quiz.GetQuestionIDs().Any(id => id == this.Slide.Guid);
        }

        private string cachedplaintext = string.Empty;
        private string cachedrtf = string.Empty;

        /// <summary>
        /// Acts only when the checkbox and the quiz list disagree, so an unchanged row causes no
        /// writes.
        /// </summary>
        public virtual void SaveData()
        {
            Guid questionguid = this.Slide.Guid;

            var quizzinglist = quiz.GetQuestionIDs();
            if ((bool)glivIncludeInQuiz.Value)
            {
                if (!quizzinglist.Contains(questionguid))
                {
                    // Inclusion and exclusion are kept opposite: adding the question removes this
                    // quiz's Guid from the exclude list, and removing it adds the Guid back.
                    quiz.AddQuestionID(questionguid);

                    if (this.Interaction != null)
                        this.Interaction.RemoveExcludeFromQuizID(quiz.Guid);
                    else
                    {
                        IQuestionBankSlide bankslide = this.Slide as IQuestionBankSlide;
                        if (bankslide != null)
                            bankslide.RemoveExcludeFromQuizID(quiz.Guid);
                    }
                }
            }
            else
            {
                if (quizzinglist.Contains(questionguid))
                {
                    quiz.RemoveQuestionID(questionguid);

                    if (this.Interaction != null)
                        this.Interaction.AddExcludeFromQuizID(quiz.Guid);
                    else
                    {
                        IQuestionBankSlide bankslide = this.Slide as IQuestionBankSlide;
                        if (bankslide != null)
                            bankslide.AddExcludeFromQuizID(quiz.Guid);
                    }
                }
            }
        }

        /// <summary>
        /// A one-entry cache: if the same plain input arrives again, the stored state is returned
        /// without building a TextEditor.
        /// </summary>
        private string GetUsedInText(string plain)
        {
            if (this.cachedplaintext == plain)
                return this.cachedrtf;

            using (TextEditor textEditor = new TextEditor())
            {
                textEditor.LoadRtfOrState(plain, null, null);
                // The whole document is selected so the font changes apply to all of the text:
                // Tahoma, 8 pt, italic, grey (128,128,128).
                textEditor.Control.SelectAll();
                ITextFont font = textEditor.Control.Document.Selection.Font;
                font.Name = "Tahoma";
                font.Size = (float)8;
                font.Italic = new bool?(true);
                font.ForeColor = (TextColor)Color.FromArgb(128, 128, 128);
                cachedrtf = textEditor.Control.Document.State;
                cachedplaintext = plain;
                return textEditor.Control.Document.State;
            }
        }

#region Represenation

        /// <summary>
        /// The base returns a new collection on each call, so adding here does not pile up values
        /// across repeated reads.
        /// </summary>
        public override GridListItemValues Values
        {
            get
            {
                GridListItemValues values = base.Values;
                values.Add(this.glivIncludeInQuiz);
                values.Add(this.glivAction);
                return values;
            }
        }

        public IQuiz CurrentQuiz { get; set; }


#endregion

        public override void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
        {
            base.OnItemEvent(val, eventType, values);
        }
    }
}
