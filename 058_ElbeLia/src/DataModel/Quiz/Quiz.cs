/*
 * Concrete quiz type bound to QuizModel. Its three constructors pass straight to the generic base:
 * deserialization, model only, or story plus result slide plus model.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Design;
using Zaldaren.Design.Quiz;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.DataModel.Quiz
{
    /// <summary>
    /// <see cref="IQuiz"/> for questions.
    /// </summary>
    [Serializable]
    public sealed class Quiz : Quiz<QuizModel>
    {
        /// <summary>
        /// Used only by deserialization.
        /// </summary>
        private Quiz(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public Quiz(QuizModel model) : base(model)
        {
        }

        /// <summary>
        /// The base class receives the story and result slide along with the model.
        /// </summary>
        public Quiz(Story story, ISlideBase resultSlide, QuizModel model) : base(story, resultSlide, model)
        {
        }
    }
}
