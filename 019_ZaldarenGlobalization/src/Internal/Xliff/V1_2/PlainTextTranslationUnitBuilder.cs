/*
 * Turns a project text unit into a plain-text XLIFF trans-unit for export. On import it flattens
 * the trans-unit's target content back into the unit's TargetText. Build and Apply share no state,
 * and Apply hands the target items to the recursive BuildText.
 */
using Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel;
using System.Text;

namespace Zaldaren.Globalization.Internal.Xliff.V1_2 {
    internal sealed class PlainTextTranslationUnitBuilder : ITranslationUnitBuilder {
        public transunit Build(ITranslationTextUnit projectTranslationUnit) {
            return new transunit {
                id = projectTranslationUnit.Id,
                datatype = "plaintext",
                source = new source {
                    Items = new object[] { projectTranslationUnit.SourceText }
                }
            };
        }

        public bool Apply(ITranslationTextUnit projectTranslationUnit, transunit translationUnit) {
            // A trans-unit with no target content leaves TargetText unchanged and still counts as
            // applied.
            if (!translationUnit.HasTargetItems) {
                return true;
            }

            // Only trans-units whose datatype is "plaintext", in any letter case, are accepted.
            // Anything else fails, and the caller records an error.
            if (!translationUnit.datatype.Equals("plaintext", System.StringComparison.OrdinalIgnoreCase)) {
                return false;
            }

            StringBuilder stringBuilder = new StringBuilder();
            BuildText(XliffTranslationUnitTagHelper.CollapseUnsupportedElements(translationUnit.target.Items), stringBuilder);
            projectTranslationUnit.TargetText = stringBuilder.ToString();
            return true;
        }

        /// <summary>
        /// Appends text depth-first in document order. Plain strings are copied, and collapsible
        /// elements such as g and mrk are entered recursively. Any other element adds no text. For
        /// example, ["Hi ", g{"you"}, x] gives "Hi you".
        /// </summary>
        private static void BuildText(object[] items, StringBuilder stringBuilder) {
            foreach (object item in items) {
                if (item is string itemString) {
                    stringBuilder.Append(itemString);
                }

                if (item is ICollapsibleElement collapsable) {
                    BuildText(collapsable.Items, stringBuilder);
                }
            }
        }
    }
}
