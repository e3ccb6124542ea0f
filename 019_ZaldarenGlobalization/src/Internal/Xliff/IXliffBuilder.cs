/*
 * XLIFF reading and writing: ReadAndApply loads a file into the given units and reports errors to
 * the loader, and Save writes units with progress reporting.
 */
using System.Collections.Generic;
using System.Globalization;
using Zaldaren.Threading;

namespace Zaldaren.Globalization.Internal.Xliff
{
    public interface IXliffBuilder
    {
        XliffImportResult ReadAndApply(
            string projectId,
            string fileName,
            ITranslationLoader translationLoader,
            IEnumerable<ITranslationTextUnit> units);

        /// <summary>
        /// charCount is an out parameter, so the language requires it to be assigned on every
        /// normal return.
        /// </summary>
        bool Save(
            string fileName,
            string projectName,
            CultureInfo sourceCultureInfo,
            IEnumerable<ITranslationTextUnit> translationUnits,
            IProgress progress, 
            out long charCount);

        string GetSourceLanguage(string filename);

        string GetTargetLanguage(string filename);
    }
}
