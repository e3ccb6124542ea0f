using System.ComponentModel;
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// A feature that an agency can toggle on or off. The behavior attached to the feature is the
/// caller's concern: the manager only knows whether the feature is enabled.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
internal enum AgencyFeature
{
    /// <summary>
    /// JsonStringEnumConverter stores these as member names, so renaming one breaks saved agency
    /// files. Description is the display text.
    /// </summary>
    [Description("Use AI Gateway")]
    UseAiGateway,

    [Description("Apply feedback masters to question and results slides")]
    FeedbackMasters
}
