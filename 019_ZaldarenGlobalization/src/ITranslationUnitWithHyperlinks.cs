/*
 * A text unit that can look up hyperlink data by a link Guid.
 */
using System;

namespace Zaldaren.Globalization
{
    public interface ITranslationUnitWithHyperlinks : ITranslationTextUnit
    {
        IHyperlinkData GetHyperlinkDataForLinkId(Guid linkId);
    }
}
