/*
 * Defines one question entry in a bank: a collection item keyed by a read-only slide Guid, with a
 * link type and per-question draw and shuffle flags.
 */
using System;
using Zaldaren.Collections;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia.Quiz
{
    public interface IQuestionBankSlideQuestion : ICollectionItem
    {
        GridListItemLinkType Link { get; set; }

        bool ExcludeFromDraw { get; set; }

        bool IncludeInShuffle { get; set; }

        Guid SlideGuid { get; }
    }
}
