/*
 * Defines the messages that create and update publish tracking and the result a create returns.
 * The create and update requests share every field except the language entries. Create entries may
 * carry transcript IDs, while update entries carry an event ID instead. All types are
 * MessagePack-serialized by property name. A create result holds a session or problem details, and
 * success depends only on whether the session is present.
 */
using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model.Publishing;

[MessagePackObject(keyAsPropertyName: true)]
public sealed class PublishTrackingCreateRequest
{
    public string UserId { get; init; }
    public string CourseId { get; init; }
    public string CourseTitle { get; init; }
    public string PublishingTarget { get; init; }
    public bool IsLocalizationTranslation { get; init; }
    public IReadOnlyList<PublishingLanguageCreateEntry> Languages { get; init; }
    public IReadOnlyList<PublishingContextEntry> PublishingContext { get; init; }
}

[MessagePackObject(keyAsPropertyName: true)]
public sealed class PublishTrackingUpdateRequest
{
    public string UserId { get; init; }
    public string CourseId { get; init; }
    public string CourseTitle { get; init; }
    public string PublishingTarget { get; init; }
    public bool IsLocalizationTranslation { get; init; }
    public IReadOnlyList<PublishingLanguageUpdateEntry> Languages { get; init; }
    public IReadOnlyList<PublishingContextEntry> PublishingContext { get; init; }
}

[MessagePackObject(keyAsPropertyName: true)]
public sealed record PublishingLanguageCreateEntry(string SourceLanguageTag, string TargetLanguageTag, [property: JsonProperty(NullValueHandling = NullValueHandling.Ignore)] IReadOnlyList<string>? TranscriptIds, string Status);

[MessagePackObject(keyAsPropertyName: true)]
public sealed record PublishingLanguageUpdateEntry(string SourceLanguageTag, string TargetLanguageTag, string EventId, string Status);

[MessagePackObject(keyAsPropertyName: true)]
public sealed record PublishingContextEntry(string Name, string Value);

[MessagePackObject(keyAsPropertyName: true)]
public sealed class PublishTrackingSession
{
    public string PublishingGroupId { get; init; }
    public IReadOnlyList<string> EventIds { get; init; }
}

[MessagePackObject(keyAsPropertyName: true)]
public sealed class PublishTrackingCreateResult
{
    public PublishTrackingSession?         Session        { get; init; }
    public PublishingProblemDetails? ProblemDetails { get; init; }

    /// <summary>
    /// Excluded from MessagePack because it is computed from Session. ProblemDetails is never
    /// consulted, so a result that carries both counts as a success.
    /// </summary>
    [IgnoreMember]
    public bool IsSuccess => Session is not null;
}
