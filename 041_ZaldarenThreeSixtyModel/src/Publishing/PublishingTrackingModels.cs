/*
 * Defines MessagePack data contracts for reporting publishing progress: an update request carries
 * user, course and target fields plus lists of per-language update entries and name/value context
 * pairs, while separate types describe a language entry for creation and a problem-details error.
 * Every member uses a string key equal to its property name, so objects serialize as maps, and the
 * key strings rather than member order must match on both ends.
 */
using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.Publishing
{
    [MessagePackObject]
    public class PublishTrackingUpdateRequest
    {
        [Key("UserId")] public string UserId { get; set; }
        [Key("CourseId")] public string CourseId { get; set; }
        [Key("CourseTitle")] public string CourseTitle { get; set; }
        [Key("PublishingTarget")] public string PublishingTarget { get; set; }
        [Key("IsLocalizationTranslation")] public bool IsLocalizationTranslation { get; set; }
        /// <summary>
        /// Holds update entries, which identify a language pair by EventId instead of the
        /// transcript IDs that PublishingLanguageCreateEntry carries.
        /// </summary>
        [Key("Languages")] public IReadOnlyList<PublishingLanguageUpdateEntry> Languages { get; set; }
        [Key("PublishingContext")] public IReadOnlyList<PublishingContextEntry> PublishingContext { get; set; }
    }

    [MessagePackObject]
    public class PublishingContextEntry
    {
        [Key("Name")] public string Name { get; set; }
        [Key("Value")] public string Value { get; set; }

        /// <summary>
        /// The empty constructor sits beside the full one, and all properties keep public setters,
        /// so an instance can be filled either way.
        /// </summary>
        public PublishingContextEntry() { }

        public PublishingContextEntry(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    [MessagePackObject]
    public class PublishingLanguageCreateEntry
    {
        [Key("SourceLanguageTag")] public string SourceLanguageTag { get; set; }
        [Key("TargetLanguageTag")] public string TargetLanguageTag { get; set; }
        [Key("TranscriptIds")] public IReadOnlyList<string> TranscriptIds { get; set; }
        [Key("Status")] public string Status { get; set; }

        public PublishingLanguageCreateEntry() { }

        public PublishingLanguageCreateEntry(string sourceLanguageTag, string targetLanguageTag,
                                              IReadOnlyList<string> transcriptIds, string status)
        {
            SourceLanguageTag = sourceLanguageTag;
            TargetLanguageTag = targetLanguageTag;
            TranscriptIds = transcriptIds;
            Status = status;
        }
    }

    [MessagePackObject]
    public class PublishingLanguageUpdateEntry
    {
        [Key("SourceLanguageTag")] public string SourceLanguageTag { get; set; }
        [Key("TargetLanguageTag")] public string TargetLanguageTag { get; set; }
        [Key("EventId")] public string EventId { get; set; }
        [Key("Status")] public string Status { get; set; }

        public PublishingLanguageUpdateEntry() { }

        public PublishingLanguageUpdateEntry(string sourceLanguageTag, string targetLanguageTag,
                                              string eventId, string status)
        {
            SourceLanguageTag = sourceLanguageTag;
            TargetLanguageTag = targetLanguageTag;
            EventId = eventId;
            Status = status;
        }
    }

    [MessagePackObject]
    public class PublishingProblemDetails
    {
        [Key("Type")] public string Type { get; set; }
        /// <summary>
        /// Status is numeric here, while the language entries keep their status as a string.
        /// </summary>
        [Key("Status")] public int Status { get; set; }
        [Key("ErrorCode")] public string ErrorCode { get; set; }
        /// <summary>
        /// Parameters arrive as one JSON string, so a reader must parse this text separately after
        /// MessagePack deserialization.
        /// </summary>
        [Key("ParamsJson")] public string ParamsJson { get; set; }
    }
}
