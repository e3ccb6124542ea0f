/*
 * Binds the generic quiz manager base to QuizManagerModel, so an instance can be built with a new
 * model, around an existing model, or from serialized data.
 */
using Zaldaren.DataModel.Storyline.Quiz;

namespace ElbeLia.DataModel.Quiz
{
    [System.Serializable]
    public sealed class QuizManager : Quiz.QuizManager<QuizManagerModel>
    {
        /// <summary>
        /// Supplies a newly constructed model for callers that have none yet.
        /// </summary>
        public QuizManager() : base(new QuizManagerModel())
        {
        }

        public QuizManager(QuizManagerModel model) : base(model)
        {
        }

        #region ISerializable

        /// <summary>
        /// Ctor required for serialization
        /// </summary>
        private QuizManager(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
