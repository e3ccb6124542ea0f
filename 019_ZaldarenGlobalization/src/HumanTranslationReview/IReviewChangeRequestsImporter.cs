/*
 * Declares importing review change requests for one language, for all of them, or from a JSON
 * file, with the results dialog optional.
 */
using Zaldaren.Translation;

namespace Zaldaren.Globalization.HumanTranslationReview;

public interface IReviewChangeRequestsImporter
{
    void Import(ILanguage language);

    void ImportAll();

    void ImportFromFile(string jsonFilePath, ILanguage language, bool suppressResultsDialog = false);
}
