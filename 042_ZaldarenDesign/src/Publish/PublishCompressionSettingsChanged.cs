namespace Zaldaren.Design.Publish;

/// <summary>
/// Represents an event that is raised when the publish compression settings have changed.
/// </summary>
public sealed class PublishCompressionSettingsChanged(string previousPublishSettingsXml)
{
    /// <summary>
    /// Holds the settings XML as it was before the change, for comparison or restore.
    /// </summary>
    public string PreviousPublishSettingsXml { get; } = previousPublishSettingsXml;
}
