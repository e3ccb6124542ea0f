using System.Collections.Generic;
namespace ElbeLia.Review;

using Zaldaren.Design;
using Zaldaren.Translation;
using Serilog;

/// <summary>
/// Handles snapshot capture and validation logic for translation operations.
/// </summary>
public interface ITranslationSnapshotService
{
    /// <summary>
    /// Captures current localized values before applying translations.
    /// </summary>
    Dictionary<string, object> CaptureCurrentTargetValues(IProject project, ILanguage targetLanguage);

    /// <summary>
    /// Validates that applied values match the imported values on disk.
    /// </summary>
    ValidationDifferenceDetails ValidateTargetValueDifferences(
        Dictionary<string, object> preApplyValues,
        Dictionary<string, object> postApplyValues,
        HashSet<string>? expectedChangedPaths
    );
}
