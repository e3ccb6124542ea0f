namespace Zaldaren.Design;

/// <summary>
/// An abstraction for features that can be queried for support. When introducing a new
/// project feature, this abstraction is helpful when subscribing and applying rules.
/// </summary>
public enum ProjectFeature
{
    /// <summary>
    /// New members go at the end, because the ordinal values shift if members are inserted earlier.
    /// </summary>
    TriggerOverlays,
    ShowSpellCheckLinkOnShapes,
    VariableText,
    VariableEditing,
    PlayVideoFromTrigger,
    ShapeStates,
    VideoEncoding,
    ChangeSlideStartTime,
    TextVariables,
    Links,
    ZaldarenQuiz3,
    MultiAppearanceShapes,
}
