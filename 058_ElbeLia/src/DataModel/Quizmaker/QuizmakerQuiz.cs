/*
 * Quiz made from a QuizmakerQuizModel that adds two switches: whether review labels answers
 * correct or incorrect after a pass, and after a fail. Each setter writes the model first. It
 * marks the current project file dirty only when the value actually changed and a project file is
 * open, so setting the same value again leaves the file clean. The legacy serialization reader
 * takes the two switches under their own keys after the base reader has had its turn. The explicit
 * IQuiz.AddHistory forwards to the base implementation.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Zaldaren.Capture;
using Zaldaren.DataModel.Quizmaker;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Questions;
using Zaldaren.Design.Questions.Results;
using Zaldaren.Design.Slides;
using Zaldaren.Historical.Constants;
using Zaldaren.Model.History;
using Zaldaren.PowerPointGeneration;
using Zaldaren.Properties;
using Zaldaren.Runtime.Serialization;
using ElbeLia.DataModel.Questions;
using ElbeLia.DataModel.Slides;
using ElbeLia.Publish;
using ElbeLia.Quiz;
using ElbeLia.Quiz.Questions;
using ElbeLia.Quiz.Results;
using ElbeLia.Slides;
using IQuizmakerQuiz = ElbeLia.Quizmaker.IQuizmakerQuiz;
using Zaldaren.DataModel.Collections;

namespace ElbeLia.DataModel.Quizmaker
{
    [Serializable]
    public sealed class QuizmakerQuiz : Quiz.Quiz<QuizmakerQuizModel>, IQuizmakerQuiz
    {
        /// <summary>
        /// Gets/sets whether to show correct/incorrect responses labels in the review.
        /// </summary>
        public override bool ShowCorrectIncorrectInReviewPassed
        {
            get
            {
                return Model.ShowCorrectIncorrectInReviewPassed;
            }
            set
            {
                // The comparison is taken before the write, because afterwards the model always
                // equals the value.
                var dirty = Model.ShowCorrectIncorrectInReviewPassed != value;
                Model.ShowCorrectIncorrectInReviewPassed = value;
                // If no project file is open, the model still changes but nothing is marked dirty.
                if (dirty && ProjectFile.Current != null)
                {
                    ProjectFile.Current.MakeDirty(false);
                }
            }
        }

        /// <summary>
        /// Gets/sets whether to show correct/incorrect responses labels in the review.
        /// </summary>
        public override bool ShowCorrectIncorrectInReviewFailed
        {
            get
            {
                return Model.ShowCorrectIncorrectInReviewFailed;
            }
            set
            {
                // Same change check as the passed-review setter, done before the model is updated.
                var dirty = Model.ShowCorrectIncorrectInReviewFailed != value;
                Model.ShowCorrectIncorrectInReviewFailed = value;
                if (dirty && ProjectFile.Current != null)
                {
                    ProjectFile.Current.MakeDirty(false);
                }
            }
        }

        /// <summary>
        /// Story and result slide go to the base along with the model.
        /// </summary>
        public QuizmakerQuiz(Story story, Design.ISlideBase resultSlide, QuizmakerQuizModel model)
            : base(story, resultSlide, model)
        {
        }

        private QuizmakerQuiz(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Used by QuizmakerQuizzes to wrap each child model.
        /// </summary>
        public QuizmakerQuiz(QuizmakerQuizModel model)
            : base(model)
        {

        }

        /// <summary>
        /// Key names read from legacy serialized data. They are lower camel case, unlike the
        /// property names.
        /// </summary>
        private static class SerializationConstants
        {
            public const string ShowCorrectIncorrectInReviewPassed = "showCorrectIncorrectInReviewPassed";
            public const string ShowCorrectIncorrectInReviewFailed = "showCorrectIncorrectInReviewFailed";
        }

        /// <summary>
        /// The base gets each entry first. Then the passed key and then the failed key are tried,
        /// and the method returns at the first handler that takes the entry. False means the entry
        /// was not recognised here.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (entry.GetSimpleValue(c, SerializationConstants.ShowCorrectIncorrectInReviewPassed, Model.ShowCorrectIncorrectInReviewPassed))
            {
                return true;
            }

            if (entry.GetSimpleValue(c, SerializationConstants.ShowCorrectIncorrectInReviewFailed, Model.ShowCorrectIncorrectInReviewFailed))
            {
                return true;
            }

            return false;
        }

        #region IQuiz Members
        /// <summary>
        /// Explicit implementation of IQuiz, so calls through that interface reach the base
        /// AddHistory with the same name.
        /// </summary>
        void IQuiz.AddHistory(string name)
        {
            base.AddHistory(name);
        }
        #endregion

    }
}
