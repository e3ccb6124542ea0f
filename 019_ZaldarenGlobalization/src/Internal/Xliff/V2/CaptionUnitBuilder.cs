/*
 * Turns a captions source string, and optionally a target string, into one XLIFF unit with one
 * segment per source caption text. Create pairs the i-th source text with the i-th target text and
 * passes each pair to CreateSegment, which builds both sides through CreateResourceString. That
 * method wraps the text in a root element, and AddNodes walks it recursively, turning text into
 * plain text and each element into a spanning code whose element name goes into the unit's
 * original data. A single span counter, passed by reference, runs across every segment's source
 * and target, so span ids do not repeat within a unit.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.Text;
using Localization.Xliff.OM.Core;

namespace Zaldaren.Globalization.Internal.Xliff.V2
{
    using Segment = global::Localization.Xliff.OM.Core.Segment;

    /// <summary>
    /// Builds a <see cref="Localization.Xliff.OM.Core.Unit"/> from captions content (parallel source/target).
    /// </summary>
    internal static class CaptionUnitBuilder
    {
        /// <summary>
        /// Creates a unit for captions with optional target (the target is only added when Localization is available).
        /// Each caption text becomes one segment.
        /// </summary>
        /// <param name="translationUnitId">Unit Id.</param>
        /// <param name="sourceXml">Source captions XML string.</param>
        /// <param name="targetXml">Optional target captions XML string (e.g. from translator).</param>
        public static Unit Create(string translationUnitId, string sourceXml, string targetXml)
        {
            // Original data has to exist before any segment is built, because AddNodes records
            // each span's element name in it.
            var unit = new Unit(translationUnitId) { OriginalData = new OriginalData() };
            unit.CanResegment = false;
            unit.Type = "Zaldaren:Captions";

            var spanIndex = 0;
            var sourceTexts = sourceXml.TextsFromXml().ToList();
            // A null target leaves targetTexts null. A target with fewer texts than the source
            // gives the trailing captions no target, and any extra target texts are ignored.
            var targetTexts = targetXml == null ? null : targetXml.TextsFromXml().ToList();

            for (var i = 0; i < sourceTexts.Count; i++)
            {
                var sourceText = sourceTexts[i];
                var targetText = targetTexts != null && i < targetTexts.Count ? targetTexts[i] : null;
                // Segment ids start at 1, so the first caption gets id "1".
                unit.Resources.Add(CreateSegment(unit, i + 1, ref spanIndex, sourceText, targetText));
            }

            // A unit with no element content drops its empty original data.
            if (!unit.OriginalData.HasData)
            {
                unit.OriginalData = null;
            }

            return unit;
        }

        private static Segment CreateSegment(Unit unit, int captionNum, ref int spanIndex, string sourceText, string targetText)
        {
            var source = CreateResourceString<Source>(unit, ref spanIndex, sourceText);

            Target target = null;

            // The target stays null unless the Localization feature reports that it is available.
            if (Features.Localization.IsAvailable() && targetText != null)
            {
                target = CreateResourceString<Target>(unit, ref spanIndex, targetText);
            }

            return new Segment
            {
                CanResegment = false,
                Id = captionNum.ToString(),
                Source = source,
                Target = target
            };
        }

        private static T CreateResourceString<T>(Unit unit, ref int spanIndex, string text) where T: ResourceString, new()
        {
            var s = new T();

            if (!string.IsNullOrEmpty(text))
            {
                XElement xml;
                try
                {
                    // Wrapping the text in a root lets bare text or several top-level elements
                    // parse. Text that is still not well-formed yields an empty resource string.
                    xml = XElement.Parse("<Root>" + text + "</Root>");
                }
                catch (XmlException)
                {
                    return s;
                }

                AddNodes<T>(unit, ref spanIndex, (IResourceStringContentContainer)s, xml);
            }

            return s;
        }

        private static void AddNodes<T>(Unit unit, ref int spanIndex, IResourceStringContentContainer container, XElement elem)
        {
            foreach (var xNode in elem.Nodes())
            {
                // Nodes that are neither text nor elements, such as comments, are skipped.
                if (xNode is XText)
                {
                    container.Text.Add(new PlainText(xNode.ToString()));
                }
                else if (xNode is XElement xElem)
                {
                    // For example, if the source has two elements, they become span_0 and span_1,
                    // so the first element in the target becomes span_2.
                    var rstr = new SpanningCode("span_" + (spanIndex++));
                    container.Text.Add(rstr);

                    unit.OriginalData.AddData(rstr.Id, xElem.Name.ToString());

                    AddNodes<T>(unit, ref spanIndex, rstr, xElem);
                }
            }
        }
    }
}
