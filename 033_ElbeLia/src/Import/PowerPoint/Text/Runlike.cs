/*
 * Splits a DrawingML paragraph into run objects and holds the run properties they share.
 */
using DAUXt = DocumentFormat.OpenXml.Drawing;
using DAUXtoh28d = DocumentFormat.OpenXml.Office2019.Drawing.HyperLinkColor;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;

namespace ElbeLia.Import.PowerPoint.Text
{
    internal abstract class Runlike
    {
        /// <summary>
        /// Lazily yields, in order, a BreakImport for each line break and a TextOrFieldRun for each
        /// run or field with non-empty text. A run or field with null or empty text yields nothing,
        /// as does any other child element, such as end-of-paragraph properties.
        /// </summary>
        public static IEnumerable<Runlike> FromParagraph(DAUXt.Paragraph paragraph)
        {
            foreach (OpenXmlElement element in paragraph.Elements())
            {
                if (element is DAUXt.Break breakDAUXT)
                {
                    yield return new BreakImport(breakDAUXT.RunProperties);
                    continue;
                }
                DAUXt.RunProperties runProperties = null;
                string text = null;
                if (element is DAUXt.Run textDAUXT)
                {
                    runProperties = textDAUXT.RunProperties;
                    text = textDAUXT.Text?.Text;
                }
                else if (element is DAUXt.Field fieldDAUXT)
                {
                    runProperties = fieldDAUXT.RunProperties;
                    text = fieldDAUXT.Text?.Text;
                }
                if (!string.IsNullOrEmpty(text))
                {
                    yield return new TextOrFieldRun(runProperties, text);
                }
            }
        }

        public DAUXt.RunProperties RunProperties { get; }

        public bool UseRunColorForHyperlinks { get; }

        protected Runlike(DAUXt.RunProperties runProperties)
        {
            RunProperties = runProperties;
            // True when a HyperlinkColor element appears anywhere below the run properties; null
            // properties give false.
            UseRunColorForHyperlinks = runProperties?.Descendants<DAUXtoh28d.HyperlinkColor>().Any<DAUXtoh28d.HyperlinkColor>() == true;
        }
    }
}
