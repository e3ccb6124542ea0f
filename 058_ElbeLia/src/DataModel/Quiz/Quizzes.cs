/*
 * Concrete quiz collection whose children are plain QuizModel items, each wrapped in a Quiz by
 * CreateChildItem. Dirty marking and the list written on save come from the generic base. A
 * QuizManager set through the two-argument constructor changes both of them.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Design.Publish;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Historical;
using ElbeLia.Quiz;
using Zaldaren.DataModel.Collections;
using IAccessibility = ElbeLia.Quiz.IAccessibility;

namespace ElbeLia.DataModel.Quiz
{
    [Serializable]
    public sealed class Quizzes : Quizzes<QuizModel>
    {
        public Quizzes()
            : base(new QuizzesModel())
        {
        }

        /// <summary>
        /// Only this constructor sets QuizManager, which the base then uses for dirty marking and
        /// persistence.
        /// </summary>
        public Quizzes(IQuizManager quizManager, QuizzesModel model)
            : base(model)
        {
            QuizManager = quizManager;
        }

        /// <summary>
        /// Wraps the given element in a new QuizzesModel as its inner element.
        /// </summary>
        public Quizzes(XElement xelement, IXContext context)
            : base(new QuizzesModel { InnerElement = xelement})
        {
        }

        private Quizzes(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Called by the collection base for each child model, so every child of this collection is
        /// a Quiz.
        /// </summary>
        protected override IQuiz CreateChildItem(QuizModel childModel)
        {
            return new Quiz(childModel);
        }

    }
}
