/*
 * Keeps course ids per ILanguage. An indexer looks one up by language and course id, a get and set
 * pair maps whole language dictionaries, and Clone returns another ICourseIds.
 */
using Zaldaren.Translation;
using System.Collections.Generic;

namespace Zaldaren.Model;

public interface ICourseIds
{
    string Id { get; set; }

    string this[ILanguage language, string courseId] { get; }

    IDictionary<ILanguage, string> GetVariantIdsForCourseId(IDictionary<ILanguage, string> courseIds);

    /// <summary>
    /// defaultValues is null unless given, so callers may pass only the course ids and values.
    /// </summary>
    void SetVariantIdsForCourseId(
        IDictionary<ILanguage, string> courseIds,
        IDictionary<ILanguage, string> values,
        IDictionary<ILanguage, string> defaultValues = null);

    ICourseIds Clone();
}
