/*
 * Wraps plain text in an XLIFF 2.0 unit of type Zaldaren:PlainText that has one segment whose
 * source is the whole text. Resegmenting is turned off on both the unit and the segment, so tools
 * must keep the text as one segment.
 */
#nullable enable
using Localization.Xliff.OM.Core;

namespace Zaldaren.Globalization.Internal.Xliff.V2
{
    using Segment = global::Localization.Xliff.OM.Core.Segment;

    internal static class PlainTextUnitBuilder
    {
        public static Unit Create(string id, string sourceText)
        {
            var unit = new Unit(id)
            {
                Type = "Zaldaren:PlainText", 
                CanResegment = false,
            };
            unit.Resources.Add(CreateSegment(sourceText));
            return unit;
        }

        private static Segment CreateSegment(string sourceText)
        {
            return new Segment
            {
                CanResegment = false,
                Source = new Source(sourceText)
            };
        }
    }
}
