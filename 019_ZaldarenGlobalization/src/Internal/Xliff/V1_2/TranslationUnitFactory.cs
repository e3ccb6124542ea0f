/*
 * Picks a translation-unit builder from a unit's TranslationUnitFormat, both when exporting and
 * when applying imported trans-units. It records a loader error whenever applying fails.
 */
using Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel;
using Zaldaren.Globalization.Properties;

namespace Zaldaren.Globalization.Internal.Xliff.V1_2 {
    internal static class TranslationUnitFactory {
        public static transunit Build(ITranslationTextUnit translationUnit) {
            switch (translationUnit.TranslationUnitFormat) {
                case TranslationUnitFormat.Rtf:
                    // A null result tells the exporter to leave Captions units out of the file.
                    // Rtf units make export throw instead.
                    throw new System.NotSupportedException();
                case TranslationUnitFormat.Document:
                    return new DocumentStateTranslationUnitBuilder().Build(translationUnit);
                case TranslationUnitFormat.Captions:
                    return null;
                default:
                    return new PlainTextTranslationUnitBuilder().Build(translationUnit);
            }
        }

        public static bool Apply(transunit translationUnit, ITranslationLoader translationLoader, ITranslationTextUnit sourceTranslationUnit) {
            // A trans-unit whose id matches no project unit is skipped and counts as success, so
            // it never turns the overall import result false.
            if (sourceTranslationUnit == null) {
                return true;
            }

            bool result = false;
            if(sourceTranslationUnit.TranslationUnitFormat == TranslationUnitFormat.Document) {
                result = new DocumentStateTranslationUnitBuilder().Apply(sourceTranslationUnit, translationUnit);
            }else if (sourceTranslationUnit.TranslationUnitFormat != TranslationUnitFormat.Rtf) {
                result = new PlainTextTranslationUnitBuilder().Apply(sourceTranslationUnit, translationUnit);
            }

            // The error names the unit by its DisplayName, or by a generic resource string when
            // the name is null or empty.
            if (!result) {
                string unitName = sourceTranslationUnit?.DisplayName;
                if(string.IsNullOrEmpty(unitName))
                {
                    unitName = Properties.Resources.UnknownTranslationUnit;
                }
                translationLoader.AddError(string.Format(
                    Properties.Resources.FailedToApplyTranslationToX,
                    unitName
                ));
            }

            return result;
        }
    }
}
