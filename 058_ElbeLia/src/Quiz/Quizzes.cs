/*
 * Holds a document's quizzes as an undoable collection that is saved to and loaded from XML under
 * the quizLst element. When a quiz manager is attached, it takes over: dirtiness is passed on to
 * it, and the quizzes it reports are what gets written, not the collection's own items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quiz
{
    [Serializable]
    public class Quizzes : HistoryCollectionBase<IQuiz>, IQuizzes
    {
        public const string LocalName = "quizLst";

        public IQuizManager QuizManager { get; set; }

        public Quizzes()
        {
        }

        public Quizzes(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", error: true)]
        protected Quizzes(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void MakeDirty()
        {
            base.MakeDirty();

            QuizManager?.MakeDirty();
        }

        protected override IQuiz CreateChildItem(XElement xelement, IXContext context)
        {
            return new Quiz(xelement, context);
        }

        public void RemoveQuiz(IQuiz quiz)
        {
            // The quiz's own cleanup runs first, while the quiz is still in this collection.
            quiz.RemoveQuiz();
            Remove(quiz);
        }

        protected override List<IQuiz> GetListToPersist(IXWriter writer)
        {
            if (QuizManager != null)
            {
                // Turned into a List because the override must return one; an item held here but
                // not reported by the manager is not saved.
                return QuizManager.GetQuizzes().ToList();
            }
            else
            {
                return base.GetListToPersist(writer);
            }
        }
    }
}
