/*
 * Models one media translation request: identifiers, language and course, status and timestamps as
 * strings, plus its list of targets and source transcript. Newtonsoft reads the camelCase JSON
 * names, while MessagePack keys each member by its property name.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
[MessagePackObject(keyAsPropertyName: true)]
public sealed partial class MediaTranslationRequest {
    [JsonProperty("id")]
    public string Id { get; private set; }

    [JsonProperty("subscriptionId")]
    public string SubscriptionId { get; private set; }

    [JsonProperty("userId")]
    public string UserId { get; private set; }

    [JsonProperty("mediaType")]
    public string MediaType { get; private set; }

    [JsonProperty("sourceContentId")]
    public string SourceContentId { get; private set; }

    [JsonProperty("sourceLanguageTag")]
    public string SourceLanguageTag { get; private set; }

    [JsonProperty("courseId")]
    public string CourseId { get; private set; }

    [JsonProperty("status")]
    public string Status { get; private set; }

    /// <summary>
    /// Timestamps are kept as raw strings; no parsing or format check happens here.
    /// </summary>
    [JsonProperty("createdAt")]
    public string CreatedAt { get; private set; }

    [JsonProperty("updatedAt")]
    public string UpdatedAt { get; private set; }

    /// <summary>
    /// The JSON key is targets, but the MessagePack key is MediaTranslationTargets; the list stays
    /// null when absent.
    /// </summary>
    [JsonProperty("targets")]
    public List<MediaTranslationTarget> MediaTranslationTargets { get; private set; }

    [JsonProperty("sourceTranscript")]
    public MediaTranslationTranscript SourceTranscript { get; private set; }

    public MediaTranslationRequest() { }
}
