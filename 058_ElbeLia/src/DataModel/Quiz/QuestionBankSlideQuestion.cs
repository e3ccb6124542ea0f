/*
 * Links a quiz question bank to one question slide by storing only the slide's Guid in a
 * history-tracked model, plus per-question flags for draw exclusion, shuffle inclusion and link
 * type. The properties read and write the shared model directly. LegacySetObjectData lets older
 * save files fill the same model fields through a chain of key checks.
 */
using System;
using System.Runtime.Serialization;
using ElbeLia.Quiz;
using Zaldaren.Design;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Storyline.Quiz;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.DataModel.Quiz
{
    /// <summary>
    /// Represents a reference to a question <see cref="ISlide"/> in a question bank.
    /// </summary>
    [Serializable]
    public sealed class QuestionBankSlideQuestion : HistoryCollectionItem<QuestionBankSlideQuestionModel>, IQuestionBankSlideQuestion
    {
        #region Serialization

        /// <summary>
        /// These keys must match the entry names in older save files, so renaming any of them would
        /// stop those values from loading.
        /// </summary>
        private static class SerializationConstants
        {
            // Legacy serialization must use same version (save files)
            internal const string Link = "link";
            internal const string Exclude = "exclude";
            internal const string SlideGuid = "slideguid";
            internal const string Include = "include";
        }

        #endregion

        /// <summary>
        /// Only the slide's Guid is kept, not the slide object, so SlideGuid is the only link back
        /// to the slide; a null slide throws a NullReferenceException here.
        /// </summary>
        public QuestionBankSlideQuestion(ISlide questionSlide) 
        {
            Model.SlideGuid = questionSlide.Guid;
        }

        public QuestionBankSlideQuestion(QuestionBankSlideQuestionModel model) : base(model)
        {
        }
        
        /// <summary>
        /// This setter and the next two write straight to the model and register no undo step,
        /// unlike the setters in QuestionDefaults.
        /// </summary>
        public bool ExcludeFromDraw
        {
            get { return Model.ExcludeFromDraw; }
            set { Model.ExcludeFromDraw = value; }
        }

        public bool IncludeInShuffle
        {
            get { return Model.IncludeInShuffle; }
            set
            {
                Model.IncludeInShuffle = value;
            }
        }

        public GridListItemLinkType Link
        {
            get { return Model.Link; }
            set
            {
                Model.Link = value; 
            }
        }

        public Guid SlideGuid
        {
            get { return Model.SlideGuid; }
        }

        /// <summary>
        /// The base class gets the first chance to claim the entry. Each key is then tried in turn,
        /// and the method returns true as soon as one matches, so each entry fills at most one
        /// field. False means the entry belongs to none of these keys.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            // This lookup is the only one here that is called without the converter.
            if (entry.GetSimpleValue(SerializationConstants.Link, Model.Link))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.Exclude, c, Model.ExcludeFromDraw))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.SlideGuid,c, Model.SlideGuid))
                return true;
            
            if (entry.GetSimpleValue(SerializationConstants.Include, c, Model.IncludeInShuffle))
                return true;
            
            return false;
        }

        /// <summary>
        /// Deserialization constructor; all its work is passed to the base class.
        /// </summary>
        private QuestionBankSlideQuestion(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
