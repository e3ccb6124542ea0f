/*
 * Moves a document-state unit between the project and XLIFF 1.2. Build hands the unit's source
 * document to DocumentStateParser. Apply rebuilds a Document/Content XML tree from the translated
 * target items and stores it as the target document, but only when the result is still a valid
 * document.
 */
#nullable enable
using System;
using System.Linq;
using System.Xml.Linq;

using Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel;
using Zaldaren.Text;

namespace Zaldaren.Globalization.Internal.Xliff.V1_2
{
    internal sealed class DocumentStateTranslationUnitBuilder : ITranslationUnitBuilder
    {
        /// <summary>
        /// Returns false to signal a failed apply. A unit with no target items counts as success
        /// and leaves the project unit unchanged.
        /// </summary>
        public bool Apply(ITranslationTextUnit projectTranslationUnit, transunit translationUnit)
        {
            // If we have no target items, we return because nothing was translated. No reason to display an error message.
            if (translationUnit.HasTargetItems == false) return true;

            // The datatype check is case-insensitive and must match the value that
            // DocumentStateParser writes on export.
            if (translationUnit.datatype.Equals("x-DocumentState",
                    StringComparison.OrdinalIgnoreCase) == false)
            {
                return false;
            }

            // Unsupported inline elements are collapsed first. The blocks that
            // XliffItemsParser.GetBlocks returns are then wrapped in Document/Content and
            // serialized without indentation.
            var doc = CreateDocument(translationUnit).ToString(SaveOptions.DisableFormatting);

            // The check runs before assignment, so an invalid rebuild never overwrites the
            // existing target document.
            if (DocumentStateHelper.IsDocument(doc) == false)
            {
                return false;
            }
            
            projectTranslationUnit.TargetDocument = doc;

            return true;
        }

        public transunit Build(ITranslationTextUnit projectTranslationUnit)
        {
            return DocumentStateParser.CreateTranslationUnit(projectTranslationUnit.Id,
                projectTranslationUnit.SourceDocument);
        }

        private static XDocument CreateDocument(transunit translationUnit)
        {
            var document = new XDocument(
                new XElement("Document",
                    new XElement("Content",
                        XliffItemsParser.GetBlocks(XliffTranslationUnitTagHelper.CollapseUnsupportedElements(translationUnit.target.Items)).ToArray())));
            return document;
        }
    }
}
