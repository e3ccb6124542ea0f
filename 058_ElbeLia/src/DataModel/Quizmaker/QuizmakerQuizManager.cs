/*
 * Quiz manager whose collection holds QuizmakerQuiz items. QuizmakerQuizManager builds a
 * QuizmakerQuizzes over its model's Quizzes and passes itself in. Through that link the collection
 * saves the manager's quiz list and marks the manager dirty when the feature allows.
 * QuizmakerQuizzes mirrors the plain Quizzes constructors but creates a QuizmakerQuiz for each
 * child model.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Storyline.Quiz;
using ElbeLia.DataModel.Quiz;
using ElbeLia.Quiz;
using IAccessibility = ElbeLia.Quiz.IAccessibility;

namespace ElbeLia.DataModel.Quizmaker
{
    [Serializable]
    public sealed class QuizmakerQuizManager : QuizManager<QuizManagerModel>
    {
        public QuizmakerQuizManager()
            : base(new QuizManagerModel())
        {
        }

        public QuizmakerQuizManager(QuizManagerModel model)
            : base(model)
        {
        }

        private QuizmakerQuizManager(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Passing this manager links the collection back to it. Without the link, the collection
        /// would save only its own items and would not mark the manager dirty.
        /// </summary>
        protected override IQuizzes CreateQuizzes()
        {
            return new QuizmakerQuizzes(this, Model.Quizzes);
        }

    }

    /// <summary>
    /// Internal counterpart of Quizzes typed to the Quizmaker quiz model.
    /// </summary>
    [Serializable]
    internal sealed class QuizmakerQuizzes : Quizzes<Zaldaren.DataModel.Quizmaker.QuizmakerQuizModel>
    {
        public QuizmakerQuizzes(QuizzesModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Only this constructor links a manager; the other constructors leave QuizManager null.
        /// </summary>
        public QuizmakerQuizzes(IQuizManager quizManager, QuizzesModel model)
            : base(model)
        {
            QuizManager = quizManager;
        }

        public QuizmakerQuizzes(System.Xml.Linq.XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(new QuizzesModel { InnerElement = xelement })
        {
        }

        private QuizmakerQuizzes(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Each child model gets the Quizmaker-specific quiz wrapper.
        /// </summary>
        protected override Zaldaren.Design.Publish.IQuiz CreateChildItem(Zaldaren.DataModel.Quizmaker.QuizmakerQuizModel childModel)
        {
            return new QuizmakerQuiz(childModel);
        }

    }
}
