/*
 * Quizmaker's quiz collection keeps the base collection's behavior but rebuilds every XML child as
 * a QuizmakerQuiz, so the review flags those quizzes add are read back on load.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Publish;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;

namespace ElbeLia.Quizmaker
{
    [Serializable]
    internal class QuizmakerQuizzes : Quizzes
    {
        public QuizmakerQuizzes()
        {
            
        }

        public QuizmakerQuizzes(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", error: true)]
        protected QuizmakerQuizzes(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IQuiz CreateChildItem(XElement xelement, IXContext context)
        {
            return new QuizmakerQuiz(xelement, context);
        }
    }
}
