/*
 * Keeps a course identifier for a project, with optional per-language variants for translated
 * projects. CourseIds reads the primary id and the variants from a PropertyStore, and when a value
 * is blank it falls back to a parent ICourseIds and passes the result through the supplied default
 * function. Clone produces a CourseIdsWrapper, which holds the same data in memory, detached from
 * the store. Both classes use language names as variant keys, use Language.Invariant for
 * single-language projects, and treat the primary language as the plain Id.
 */
using Zaldaren.Model;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design;

/// <summary>
///     To be used by project
/// </summary>
public sealed class CourseIds : ICourseIds
{
    private readonly IProject project;
    /// <summary>
    /// Optional parent; its Id and per-language values are the fallback when this instance has
    /// nothing stored.
    /// </summary>
    private readonly ICourseIds? courseIds;
    private readonly PropertyStore.Descriptor prop;
    private readonly PropertyStore propertyStore;
    /// <summary>
    /// Turns a fallback id, possibly null, into the value reported when nothing is stored.
    /// </summary>
    private readonly Func<string?, string?> defaultValueFunc;
    /// <summary>
    /// Variant ids stored under the variant descriptor, keyed by language name rather than by
    /// ILanguage.
    /// </summary>
    private readonly VariantCourseIds variantCourseIds;

    public string? Id
    {
        get
        {
            // A stored blank counts as unset, so the parent's Id, or null with no parent, goes
            // through defaultValueFunc.
            var id = propertyStore.GetString(prop, string.Empty);
            return string.IsNullOrWhiteSpace(id) ? defaultValueFunc(courseIds?.Id) : id;
        }
        set
        {
            // Compares against the computed Id, fallback included, so assigning the value already
            // reported writes nothing to the store.
            if (Id != value)
            {
                // The value is trimmed before storing, and null is stored as an empty string,
                // which the getter then treats as unset.
                propertyStore.SetString(prop, value?.Trim() ?? "", "");
            }
        }
    }

    public string? this[ILanguage? language, string? courseId]
    {
        get
        {
            // Only a non-primary language in a multi-language project has a variant; every other
            // case, null language included, returns Id and ignores courseId.
            if (project.IsMultiLanguageProject && language is not null && !project.Languages.PrimaryLanguage.Equals(language))
            {
                if (!variantCourseIds.TryGetValue(language.Name, out var variantCourseId) || string.IsNullOrWhiteSpace(variantCourseId))
                {
                    // With no variant and no courseId given, the parent's value for the same
                    // language becomes the fallback, e.g. a blank variant for a non-primary
                    // language plus a blank courseId yields defaultValueFunc(parent[language,
                    // ""]).
                    if (string.IsNullOrWhiteSpace(courseId) && courseIds is not null)
                    {
                        courseId = courseIds[language, string.Empty];
                    }
                    return defaultValueFunc(courseId);
                }
                return variantCourseId;
            }
            return Id;
        }
    }

    /// <summary>
    /// Builds the value each language would show with no override: a language missing from
    /// sourceCourseIds borrows the primary language's entry, and every entry goes through
    /// defaultValueFunc. Multi-language projects need the primary language as a key in
    /// sourceCourseIds, and single-language projects need Language.Invariant.
    /// </summary>
    private IDictionary<ILanguage, string?> GetDefaultCourseIds(IDictionary<ILanguage, string?> sourceCourseIds)
    {
        if (project.IsMultiLanguageProject)
        {
            var defaultValues = new Dictionary<ILanguage, string?>();
            var courseId = sourceCourseIds[project.Languages.PrimaryLanguage];
            foreach (var language in project.Languages)
            {
                if (!sourceCourseIds.TryGetValue(language, out var value))
                {
                    value = courseId;
                }
                defaultValues[language] = defaultValueFunc(value);
            }
            return defaultValues;
        }
        return new Dictionary<ILanguage, string?>
        {
            [Language.Invariant] = defaultValueFunc(sourceCourseIds[Language.Invariant])
        };
    }

    /// <summary>
    /// Returns one value per project language: a stored variant if it is non-blank, else the
    /// default of courseIds[language], so courseIds needs every project language as a key. The
    /// primary language always gets Id.
    /// </summary>
    public IDictionary<ILanguage, string?> GetVariantIdsForCourseId(IDictionary<ILanguage, string?> courseIds)
    {
        if (project.IsMultiLanguageProject)
        {
            // Works on a copy, so the defaults filled in below are never written back to the
            // variant store.
            var values = new Dictionary<string, string?>(variantCourseIds);
            var variantIds = new Dictionary<ILanguage, string?>();
            foreach (var language in project.Languages)
            {
                if (!values.TryGetValue(language.Name, out var value) || string.IsNullOrWhiteSpace(value))
                {
                    values[language.Name] = defaultValueFunc(courseIds[language]);
                }
                variantIds[language] = values[language.Name];
            }
            // Overwrites whatever the loop put in for the primary language, because the primary
            // value is Id, not a variant.
            variantIds[project.Languages.PrimaryLanguage] = Id;
            return variantIds;
        }
        return new Dictionary<ILanguage, string?> { [Language.Invariant] = Id };
    }

    /// <summary>
    /// Writes edited per-language values back. A null key or the primary language's entry sets Id.
    /// Any other entry is kept as a variant only if it is non-blank and differs, ignoring case,
    /// from that language's default. A value equal to its default is not stored and so keeps
    /// following the default. Each non-primary key in values needs an entry in defaultValues.
    /// </summary>
    public void SetVariantIdsForCourseId(
        IDictionary<ILanguage, string?> courseIds,
        IDictionary<ILanguage, string?> values,
        IDictionary<ILanguage, string?>? defaultValues = null)
    {
        if (project.IsMultiLanguageProject)
        {
            defaultValues ??= GetDefaultCourseIds(courseIds);
            var variantValues = new Dictionary<string, string?>();
            var primaryLanguage = project.Languages.PrimaryLanguage;
            foreach (var value in values)
            {
                var courseId = value.Value?.Trim();
                if (value.Key is null || value.Key.Equals(primaryLanguage))
                {
                    Id = courseId;
                    continue;
                }
                if (!string.IsNullOrWhiteSpace(courseId) && !courseId.Equals(defaultValues[value.Key], StringComparison.OrdinalIgnoreCase))
                {
                    variantValues[value.Key.Name] = courseId;
                }
            }
            // Only the entries collected above are passed to Save, so a language whose value was
            // blank or matched its default is absent from them.
            variantCourseIds.Save(variantValues);
            return;
        }
        // Single-language projects only read the Language.Invariant entry; if it is absent, Id is
        // left unchanged.
        if (values.TryGetValue(Language.Invariant, out var v))
        {
            Id = v;
        }
    }

    public ICourseIds Clone()
    {
        // The wrapper is handed a copy of the variant dictionary, not the live store.
        return new CourseIdsWrapper(Id, new Dictionary<string, string?>(variantCourseIds), project, defaultValueFunc);
    }

    public CourseIds(IProject project, ICourseIds? courseIds, PropertyStore propertyStore, PropertyStore.Descriptor prop, PropertyStore.Descriptor variantProp, Func<string?, string?> defaultValueFunc)
    {
        this.project = project;
        this.courseIds = courseIds;
        this.prop = prop;
        this.propertyStore = propertyStore;
        this.defaultValueFunc = defaultValueFunc;
        // Made for every project: one that has a single language now may be translated later.
        variantCourseIds = new VariantCourseIds(project.Languages, propertyStore, variantProp, defaultValueFunc);
    }

    /// <summary>
    ///     To be used in a package / by IModel
    /// </summary>
    private sealed class CourseIdsWrapper : ICourseIds
    {
        private readonly IProject project;
        private IDictionary<string, string?> variantIds;
        private readonly Func<string?, string?> defaultValueFunc;

        public string? Id { get; set; }

        public string? this[ILanguage? language, string? courseId]
        {
            get
            {
                if (project.IsMultiLanguageProject && language is not null && !project.Languages.PrimaryLanguage.Equals(language))
                {
                    // Unlike the outer indexer, a missing or blank variant goes straight to
                    // defaultValueFunc(courseId), with no lookup on a parent.
                    if (!variantIds.TryGetValue(language.Name, out var variantCourseId) || string.IsNullOrWhiteSpace(variantCourseId))
                    {
                        return defaultValueFunc(courseId);
                    }
                    return variantCourseId;
                }
                return Id;
            }
        }

        public IDictionary<ILanguage, string?> GetVariantIdsForCourseId(IDictionary<ILanguage, string?> courseIds)
        {
            if (project.IsMultiLanguageProject)
            {
                var values = new Dictionary<string, string?>(variantIds);
                var langauges = new Dictionary<ILanguage, string?>();
                foreach (var language in project.Languages)
                {
                    if (!values.TryGetValue(language.Name, out var value) || string.IsNullOrWhiteSpace(value))
                    {
                        values[language.Name] = defaultValueFunc(courseIds[language]);
                    }
                    langauges[language] = values[language.Name];
                }
                langauges[project.Languages.PrimaryLanguage] = Id;
                return langauges;
            }
            return new Dictionary<ILanguage, string?> { [Language.Invariant] = Id };
        }

        /// <summary>
        /// Removes from the caller's values dictionary every entry that is null or equals the
        /// primary id, ignoring case, including the primary entry itself. What is left becomes the
        /// whole variant set, keyed by language name.
        /// </summary>
        public void SetVariantIdsForCourseId(
            IDictionary<ILanguage, string?> courseIds,
            IDictionary<ILanguage, string?> values,
            IDictionary<ILanguage, string?>? defaultValues = null)
        {
            if (project.IsMultiLanguageProject)
            {
                if (values.TryGetValue(project.Languages.PrimaryLanguage, out var courseId))
                {
                    // ToList takes a snapshot first, because removing from values while
                    // enumerating it directly would throw.
                    foreach (var value in values.Where(value => value.Value is null || value.Value.Equals(courseId, StringComparison.OrdinalIgnoreCase)).ToList())
                    {
                        values.Remove(value);
                    }
                    Id = courseId;
                }
                // Runs even when there is no primary entry, in which case every supplied entry,
                // null values included, becomes a variant.
                variantIds = values.ToDictionary(value => value.Key.Name, value => value.Value);
                return;
            }
            if (values.TryGetValue(Language.Invariant, out var v))
            {
                Id = v;
            }
        }

        public CourseIdsWrapper(string? id, IDictionary<string, string?> variantIds, IProject project, Func<string?, string?> defaultValueFunc)
        {
            this.project = project;
            this.defaultValueFunc = defaultValueFunc;
            this.variantIds = variantIds;
            Id = id;
        }

        public ICourseIds Clone()
        {
            // Passes the same variantIds dictionary reference to the new wrapper, not a copy.
            return new CourseIdsWrapper(Id, variantIds, project, defaultValueFunc);
        }
    }

    /// <summary>
    /// Exposes the stored variants as a string-to-string dictionary through
    /// PropertyStoreDictionary, using the given store and descriptor.
    /// </summary>
    private sealed class VariantCourseIds : PropertyStoreDictionary<string, string?>
    {
        private readonly ILanguages languages;
        private readonly Func<string?, string?> defaultValueFunc;

        public VariantCourseIds(ILanguages languages, PropertyStore propertyStore, PropertyStore.Descriptor prop, Func<string?, string?> defaultValueFunc) : base(propertyStore, prop)
        {
            this.languages = languages;
            this.defaultValueFunc = defaultValueFunc;
        }
    }
}
