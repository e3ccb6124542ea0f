/*
 * Converts between project text units and XLIFF 1.2 trans-unit objects: Build creates one, and
 * Apply writes one back and returns a flag.
 */
using Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel;

namespace Zaldaren.Globalization.Internal.Xliff
{
    internal interface ITranslationUnitBuilder
    {
        transunit Build(ITranslationTextUnit projectTranslationUnit);

        bool Apply(ITranslationTextUnit projectTranslationUnit, transunit translationUnit);
    }
}
