/*
 * Records serialized with Newtonsoft.Json for the course publishing service. CoursePublishArgs is
 * the publish request body, CourseVersion describes a created version with its URLs, and
 * CourseVersionUpdateArgs changes a version's status. The JsonProperty settings leave unset
 * optional fields out of the JSON instead of sending nulls or defaults.
 */
using System.ComponentModel;

using Newtonsoft.Json;
using System;

namespace Zaldaren.Design.ReachThreeSixty;

[Serializable]
public record CoursePublishArgs
{
    public Guid ProjectId { get; set; }
    public string Title { get; set; }
    public bool CertificateDownload { get; set; }

    /// <summary>
    /// DefaultValue("") combined with both Ignore settings leaves out a null Description and an
    /// empty one alike.
    /// </summary>
    [DefaultValue("")]
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore,
        NullValueHandling = NullValueHandling.Ignore)]
    public string Description { get; set; }

    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public string DueDate { get; set; }

    /// <summary>
    /// The ignored default of int? is null, so only a null DueDays is omitted and 0 is still
    /// written.
    /// </summary>
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public int? DueDays { get; set; }

    /// <summary>
    /// The ignored default of a nullable enum is null, so the initial None is still written and
    /// only an explicit null is left out.
    /// </summary>
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public CourseDueType? DueType { get; set; } = CourseDueType.None;

    [DefaultValue(null)]
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore,
        NullValueHandling = NullValueHandling.Ignore)]
    public string UserIdToNotify { get; set; }

    [DefaultValue("")]
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore,
        NullValueHandling = NullValueHandling.Ignore)]
    public string Note { get; set; }

    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public int? TimeToComplete { get; set; }

    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public string Locale { get; set; }

    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public string SourceCourseLocaleId { get; set; }
}

[Serializable]
public record CourseVersion
{
    public Guid CourseId { get; set; }
    public Guid VersionId { get; set; }
    public string Title { get; set; }
    /// <summary>
    /// PublishedAt is nullable, and ReachPublisher sorts versions by it when picking the last
    /// published one.
    /// </summary>
    public DateTime? PublishedAt { get; set; }
    public DateTime SubmittedAt { get; set; }

    /// <summary>
    /// Read from and written to the JSON name "url" instead of a name derived from the property.
    /// </summary>
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore, PropertyName = "url")]
    public Uri UploadUrl { get; set; }

    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public Uri ManageUrl { get; set; }
}

[Serializable]
public record CourseVersionUpdateArgs
{
    public CourseVersionStatus Status { get; set; }
}
