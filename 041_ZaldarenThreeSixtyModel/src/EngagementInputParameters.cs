using System.ComponentModel;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// Engagement input parameters.
/// </summary>
[MessagePackObject(true)]
public record EngagementIdentityParameters
{
    /// <summary>
    /// Gets current location from where engaging
    /// </summary>
    [Description("location")]
    public string? Location { get; init; }

    /// <summary>
    /// Gets the flag indicating whether engagement has been forced
    /// </summary>
    [Description("force_engagement")]
    public string? ForceEngagement { get; init; }
}

/// <summary>
/// Engagement payload parameters.
/// </summary>
[MessagePackObject(true)]
public record EngagementPayloadParameters : EngagementIdentityParameters
{
    /// <summary>
    /// Gets the action being engaged with
    /// </summary>
    [Description("action")]
    public string? Action { get; init; }

    /// <summary>
    /// Gets the users preferred language
    /// </summary>
    [Description("lang")]
    public string? Lang { get; init; }
}
