/*
 * Models a question bank slide and its list of quiz ids to exclude.
 * QuestionBankSlideExcludeFromQuizIdsModel stores each Guid as its own quiz leaf child and
 * converts to and from List<Guid>, both implicitly and through Value. QuestionBankSlideModel
 * combines the questions element and this list with attributes for the bank id, include count,
 * sync and randomizing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.DataModel.Storyline.Timeline;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Storyline.Slides
{
    [ChildElementInfo(typeof(QuestionBankSlideExcludeFromQuizIdValue))]
    [Schema("excLst")]
    public sealed class QuestionBankSlideExcludeFromQuizIdsModel : ModelCompositeElement
    {
        /// <summary>
        /// Appends one leaf per Guid in list order, keeping duplicates. An empty list produces no
        /// children, and a null list throws at the ForEach call.
        /// </summary>
        public QuestionBankSlideExcludeFromQuizIdsModel(List<Guid> value)
        {
            value.ForEach(g => AppendChild(new QuestionBankSlideExcludeFromQuizIdValue(g)));
        }

        public QuestionBankSlideExcludeFromQuizIdsModel() { }

        public List<Guid> Value
        {
            // Builds a new list on every read, so changing the returned list leaves the children
            // untouched. To store a change, assign the edited list back to Value.
            get => (List<Guid>)this;
            set => ReplaceList(value);
        }

        public static implicit operator List<Guid>(QuestionBankSlideExcludeFromQuizIdsModel value)
        {
            // Casts every child to the quiz leaf type, so a child of any other type would throw
            // InvalidCastException. For example, with guids A and B stored in that order, the
            // result is the list [A, B].
            return value.ChildElements.Select(g => ((QuestionBankSlideExcludeFromQuizIdValue)g).Value.Value).ToList();
        }

        private void ReplaceList(List<Guid> value)
        {
            // Clearing first makes the setter replace the list rather than merge into it. For
            // example, setting [C] on a model that holds [A, B] leaves only C.
            RemoveAllChildren();
            value.ForEach(g => AppendChild(new QuestionBankSlideExcludeFromQuizIdValue(g)));
        }

        /// <summary>
        /// Builds a new, separate model from the list. Assigning a List&lt;Guid&gt; to
        /// ExcludeFromQuizIds therefore hands SetElement a freshly created element.
        /// </summary>
        public static implicit operator QuestionBankSlideExcludeFromQuizIdsModel(List<Guid> value)
        {
            return new QuestionBankSlideExcludeFromQuizIdsModel(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionBankSlideExcludeFromQuizIdsModel>(deep);
        }
    }

    [Schema("quiz")]
    public sealed class QuestionBankSlideExcludeFromQuizIdValue : ModelLeafValueElement<GuidValue>
    {
        public QuestionBankSlideExcludeFromQuizIdValue()
        {
        }

        public QuestionBankSlideExcludeFromQuizIdValue(GuidValue value)
        {
            // Writes into the Value object the leaf already holds instead of replacing it, so
            // Value must be non-null by the time this body runs.
            Value.Value = value;
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionBankSlideExcludeFromQuizIdValue>(deep);
        }
    }
    /// <summary>
    /// Defaults: bankG is Guid.Empty, incCnt is -1, sync is false and rnd is true. The questions
    /// and excLst children are reached only through GetElement and SetElement.
    /// </summary>
    [ChildElementInfo(typeof(QuestionBankSlideQuestionsModel))]
    [ChildElementInfo(typeof(QuestionBankSlideExcludeFromQuizIdsModel))]
    [Schema("bankSld")]
    public sealed class QuestionBankSlideModel : StorylineZoomPanSlideBaseModel
    {
        /// <summary>
        /// Element: questions
        /// </summary>
        public  QuestionBankSlideQuestionsModel Questions
        {
            get => GetElement<QuestionBankSlideQuestionsModel>();
            set => SetElement(value);
        }

        /// <summary>
        /// Element: excLst
        /// </summary>
        public QuestionBankSlideExcludeFromQuizIdsModel ExcludeFromQuizIds
        {
            get => GetElement<QuestionBankSlideExcludeFromQuizIdsModel>();
            set => SetElement(value);
        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionBankSlideModel>(deep);
        }

        /// <summary>
        /// Attribute: bankG
        /// </summary>
        [Schema("bankG")]
        public GuidValue BankId { get; set; } = System.Guid.Empty;

        /// <summary>
        /// Attribute: incCnt
        /// </summary>
        [Schema("incCnt")]
        public Int32Value IncludeCount { get; set; } = -1;

        /// <summary>
        /// Attribute: sync
        /// </summary>
        [Schema("sync")]
        public BooleanValue PublishSynchedWithQuestionBank { get; set; } = false;

        /// <summary>
        /// Attribute: rnd
        /// </summary>
        [Schema("rnd")]
        public BooleanValue Randomize { get; set; } = true;

    }
}
