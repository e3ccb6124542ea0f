/*
 * Holds the arguments a model sends to the find-references tool, read with System.Text.Json.
 * ContentLanguage, Question and Terms are marked JsonRequired, so a request missing any of them
 * fails to deserialize. The other properties are optional, and null means their default. The
 * Description texts are the instructions the model reads, so the limits and defaults they state
 * must stay in step with the constants here and with ReferenceTextMatcher.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.References.Args;

/// <summary>
/// Arguments for rule-based topic searches across a project's text.
/// </summary>
internal sealed class FindReferencesToolArgs
{
    /// <summary>
    /// The most terms accepted per request.
    /// </summary>
    internal const int MaxTerms = 12;

    /// <summary>
    /// The field set used when Fields is omitted, matching the "names, text, and notes" the Fields
    /// description promises.
    /// </summary>
    internal static readonly IReadOnlyList<FindReferencesField> DefaultFields =
        [FindReferencesField.Names, FindReferencesField.Text, FindReferencesField.Notes];

    /// <summary>
    /// The language the course content is written in, not Storyline's interface language.
    /// </summary>
    [JsonRequired]
    [Description(
        "BCP-47 tag of the language the course content is written in (e.g. \"en\", \"uk\", \"he\", \"pt-BR\", \"ja\"). " +
        "Detect it from the course text in context: slide text, scene and slide names. It is not Storyline's interface " +
        "language or the language the user writes to you in; a course can be authored in any language. The tool splits " +
        "text into words and compares letters by this language's rules.")]
    public string ContentLanguage { get; set; } = null!;

    /// <summary>
    /// Used by the relevance check for places found only through <see cref="RelatedTerms"/>.
    /// </summary>
    [JsonRequired]
    [Description(
        "The user's request, as they asked it (e.g. \"Where does the course talk about deportation?\"). " +
        "The relevance check uses it to decide whether places found only through RelatedTerms are about the topic.")]
    public string Question { get; set; } = null!;

    /// <summary>
    /// JsonRequired only demands that the property be present, so an empty list still deserializes.
    /// The "1 to 12" limit is MaxTerms. The 4-character prefix rule is
    /// ReferenceTextMatcher.MinPrefixLength, which is counted in text elements, and WholeWord turns
    /// that rule off. Change this text whenever either of those changes.
    /// </summary>
    [JsonRequired]
    [Description(
        "1 to 12 of the topic's own words, each a key word or short phrase (e.g. \"fire safety\", not \"where do we " +
        "learn about fire safety\"), written in the ContentLanguage. Every place these match is listed. Matching is by " +
        "words, not meaning, and knows no grammar: a place matches a term when it contains every word of the term, in " +
        "any order, ignoring case and accents, and a word of 4 or more characters also matches longer words that start " +
        "with it (\"horse\" finds \"horses\", \"зарплат\" finds \"зарплатою\"). So also pass, each as its own term: for a " +
        "language that changes word endings, the start every form of the word shares; the word forms that do not start " +
        "with it (\"evacuate\" and \"evacuation\"), including forms with attached prefixes such as articles or " +
        "prepositions. Put synonyms and related words in RelatedTerms, not here. For an exact name or quoted phrase, " +
        "pass only that.")]
    public List<string> Terms { get; set; } = null!;

    /// <summary>
    /// May be null. ReferenceTextMatcher checks these only after every exact term and marks a match
    /// through them as IsRelated, which is what lets the relevance check described here pick out
    /// those places.
    /// </summary>
    [Description(
        "Up to 12 synonyms and closely related words the author may have used for the topic instead of its own words, " +
        "in the ContentLanguage (e.g. for \"deportation\": \"removal\", \"immigration\", \"visa\"). Broad words are " +
        "fine: a place found only through these is listed only when a relevance check reading the whole slide confirms " +
        "it covers the topic. Omit for an exact name or quoted phrase.")]
    public List<string>? RelatedTerms { get; set; }

    /// <summary>
    /// Null means DefaultFields. The lower-case names listed here must stay in step with the
    /// FindReferencesField values.
    /// </summary>
    [Description(
        "Where to look. Omit to search course content: names, text, and notes. Add the others only when the user " +
        "asks about them. names: scene, slide, layer, master, and layout names. text: text in shapes, markers, and " +
        "tables, except buttons. notes: slide notes. objectNames: object names from the timeline. altText: object alt " +
        "text. buttons: button labels and names. triggers: trigger descriptions. Where a Storyline variable is used " +
        "is not searched here; the Project Variables agent answers that.")]
    public List<FindReferencesField>? Fields { get; set; }

    /// <summary>
    /// Null searches every scene, and masters and layouts as well.
    /// </summary>
    [Description(
        "Optional. A scene id to search only that scene's slides and layers. Masters and layouts are skipped when set.")]
    public string? SceneId { get; set; }

    /// <summary>
    /// Null is treated as false. When true, ReferenceTextMatcher gives no term word prefix
    /// matching, but the comparison still ignores case, accents, kana type and width.
    /// </summary>
    [Description(
        "When true, each word must match a whole word exactly, with no stemming, so \"art\" does not match " +
        "\"artist\". Defaults to false.")]
    public bool? WholeWord { get; set; }
}
