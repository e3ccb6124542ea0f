/*
 * Callbacks around applying translations; each one receives the units concerned, before and after.
 */
using System.Collections.Generic;

namespace Zaldaren.Globalization
{
    public interface ITranslationUnitWithNotification
    {
        void BeforeApplyingTranslations(IEnumerable<ITranslationUnit> units);

        void AfterApplyingTranslations(IEnumerable<ITranslationUnit> units);
    }
}
