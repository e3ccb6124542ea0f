/*
 * Records one slide's entry in a question bank: its link type, its slide GUID, and two flags for
 * drawing and shuffling.
 */
using System;




using Zaldaren.DataModel.Design;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.DataModel.Storyline.Quiz
{
    [Schema("bankSld")]
    public sealed class QuestionBankSlideQuestionModel : CollectionItemModel
    {
        [Schema("link")]
        public SimpleTypes.EnumValue<GridListItemLinkType> Link { get; set; } = GridListItemLinkType.none;

        [Schema("exc")]
        public SimpleTypes.BooleanValue ExcludeFromDraw { get; set; } = false;

        /// <summary>
        /// Stays an empty GUID until the entry is tied to a slide; ExcludeFromDraw and
        /// IncludeInShuffle both start false.
        /// </summary>
        [Schema("sldG")]
        public SimpleTypes.GuidValue SlideGuid { get; set; } = System.Guid.Empty;

        [Schema("inc")]
        public SimpleTypes.BooleanValue IncludeInShuffle { get; set; } = false;

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<QuestionBankSlideQuestionModel>(deep);
        }
    }
}
