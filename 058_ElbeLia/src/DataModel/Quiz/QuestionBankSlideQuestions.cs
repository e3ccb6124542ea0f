/*
 * Holds a bank's question references as a model-backed collection: it wraps a
 * QuestionBankSlideQuestionsModel and turns each child model into a QuestionBankSlideQuestion.
 */
using System;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Items;
using Zaldaren.Design.Quiz;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Storyline.Quiz;
using ElbeLia.Quiz;
using Zaldaren.Runtime.Serialization;
using System.Runtime.Serialization;

namespace ElbeLia.DataModel.Quiz
{
    [Serializable]
    public sealed class QuestionBankSlideQuestions : ModelCollectionBase<QuestionBankSlideQuestionsModel, QuestionBankSlideQuestionModel, IQuestionBankSlideQuestion>, IQuestionBankSlideQuestions
    {
        public QuestionBankSlideQuestions(QuestionBankSlideQuestionsModel model) : base(model)
        {
        }

        /// <summary>
        /// Called by the base collection for each child model it has to expose. Every call builds a
        /// new wrapper over the given model, and no slide lookup happens.
        /// </summary>
        protected override IQuestionBankSlideQuestion CreateChildItem(QuestionBankSlideQuestionModel childModel)
        {
            return new QuestionBankSlideQuestion(childModel);
        }

        private QuestionBankSlideQuestions(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
