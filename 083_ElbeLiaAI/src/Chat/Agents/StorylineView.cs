namespace ElbeLia.AI.Chat.Agents;

/// <summary>
/// The lit tab in Storyline's top tab strip.
/// </summary>
[System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter))]
public enum StorylineView
{
    /// <summary>
    /// These values are deliberately sparse and out of order. JsonStringEnumConverter serializes
    /// member names, so renaming a member changes the JSON, while renumbering one does not.
    /// </summary>
    Slide = 11,
    Story = 2,  //NOT A MISTAKE Story has no number of its own. This value is for our own use
    Preview = 3,
    Master = 12,
    ThreeSixtyDegreeMediaEditor = 14,
    
    /// <summary>
    /// The view could not be determined, e.g. a new view type the accessor is not yet wired to read.
    /// </summary>
    Unknown = 15,
}
