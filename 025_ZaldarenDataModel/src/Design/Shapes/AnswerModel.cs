/*
 * Answer item whose attributes hold a slide GUID, a correctness flag, a point count and a shuffle
 * flag, and which has a feedback text child and an answer text child, each fetched and replaced by
 * type through GetElement and SetElement.
 */
using Zaldaren.DataModel.SchemaManagement;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Design.Shapes
{
    [ChildElementInfo(typeof(AnswerFeedbackTextModel))]
    [ChildElementInfo(typeof(AnswerTextModel))]

    [Schema("answer")]
    public sealed class AnswerModel : CollectionItemModel
    {
        [Schema("slideG")]
        public GuidValue SlideGuid { get; set; } = System.Guid.Empty;

        [Schema("correct")]
        public BooleanValue IsCorrect { get; set; } = false;

        [Schema("points")]
        public Int32Value Points { get; set; } = 0;

        /// <summary>
        /// Defaults to true, unlike IsCorrect, so a new answer is included unless this flag is
        /// cleared.
        /// </summary>
        [Schema("shuffle")]
        public BooleanValue IncludeInShuffle { get; set; } = true;

        public AnswerFeedbackTextModel FeedbackText { get => GetElement<AnswerFeedbackTextModel>(); set => SetElement(value); }

        public AnswerTextModel Text { get => GetElement<AnswerTextModel>(); set => SetElement(value); }

        protected override ModelElement CloneModel(bool deep) => CloneModel<AnswerModel>(deep);
    }
}
