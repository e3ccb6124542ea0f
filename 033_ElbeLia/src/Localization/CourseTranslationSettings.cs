/*
 * Holds the options for one course translation run: the source language, the target languages with
 * their formality, and flags for media, update-only, glossary and AI captions. All but
 * GlossaryMeta are init-only, and Source and Targets read back null if never set.
 */
using System.Collections.Generic;
namespace ElbeLia.Localization;

using Zaldaren.Translation;

public record CourseTranslationSettings
{
    readonly ILanguage? source;

    public ILanguage Source
    {
        get => this.source!;
        init => this.source = value;
    }

    readonly IEnumerable<TranslationTargetInfo>? targets;

    public IEnumerable<TranslationTargetInfo> Targets
    {
        get => this.targets!;
        init => this.targets = value;
    }

    readonly bool includeMedia;

    public bool IncludeMedia
    {
        get => this.includeMedia;
        init => this.includeMedia = value;
    }

    readonly bool updateOnly;

    public bool UpdateOnly
    {
        get => this.updateOnly;
        init => this.updateOnly = value;
    }

    /// <summary>
    /// Settable after construction, unlike the other members.
    /// </summary>
    public GlossaryMeta? GlossaryMeta { get; set; }

    readonly bool generateAiCaptions;

    public bool GenerateAiCaptions
    {
        get => this.generateAiCaptions;
        init => this.generateAiCaptions = value;
    }
}
