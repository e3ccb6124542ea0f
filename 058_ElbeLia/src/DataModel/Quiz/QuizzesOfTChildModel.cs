/*
 * Generic base for quiz collections, specialised by the child model type. An optional QuizManager
 * can own the quiz list. When a manager is set, saving writes the manager's quizzes instead of
 * this collection's own items. Marking the collection dirty also marks the manager dirty, but only
 * while the multiple-quiz-tracking feature is available. Removing a quiz first tells the quiz
 * itself, then drops it from the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Design;
using Zaldaren.Design.Components;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Slides;
using Zaldaren.Model.History;
using Zaldaren.Properties;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Propertization;
using ElbeLia.Publish;
using ElbeLia.Quiz;
using Zaldaren.DataModel.Collections;
using IAccessibility = ElbeLia.Quiz.IAccessibility;

namespace ElbeLia.DataModel.Quiz
{
    [Serializable]
    public abstract class Quizzes<TChildModel> : ModelCollectionBase<QuizzesModel, TChildModel, IQuiz>, IQuizzes
        where TChildModel : QuizModel, new()
    {
        protected Quizzes(QuizzesModel model) : base(model)
        {

        }

        /// <summary>
        /// Base dirty marking runs first; the manager is marked only when the feature check passes
        /// and a manager is set.
        /// </summary>
        public override void MakeDirty()
        {
            base.MakeDirty();
            if (FeatureExtensions.IsAvailable(Features.MultipleQuizTracking))
            {
                QuizManager?.MakeDirty();
            }
        }

        /// <summary>
        /// Null unless a subclass or caller assigns it. Both MakeDirty and GetListToPersist check
        /// it before use.
        /// </summary>
        public IQuizManager QuizManager { get; set; }

        /// <summary>
        /// The quiz handles its own removal before it leaves the collection, so it is still a
        /// member while RemoveQuiz runs.
        /// </summary>
        public void RemoveQuiz(IQuiz quiz)
        {
            quiz.RemoveQuiz();
            Remove(quiz);
        }

        /// <summary>
        /// With a manager, the returned list is a fresh copy of the manager's quizzes, and the
        /// writer is not consulted. Without one, the base decides.
        /// </summary>
        protected override List<IQuiz> GetListToPersist(IXWriter writer)
        {
            if (QuizManager != null)
            {
                return QuizManager.GetQuizzes().ToList();
            }

            return base.GetListToPersist(writer);
        }

        protected Quizzes(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

    }
}
