namespace Zaldaren.Design;

/// <summary>
/// Encapsulates a feature that is only allowed in the unified player
/// </summary>
public interface IUnifiedPlayerOnlyFeature
{
    /// <summary>
    /// Whether this feature is used in the document, and thus would require that (e.g.) the PPTX option be disabled
    /// </summary>
    bool IsUsed { get; }

    /// <summary>
    /// The plain, programmatic name of the feature
    /// </summary>
    string FeatureName { get; }

    /// <summary>
    /// Whether this feature is only available in the unified player
    /// </summary>
    bool IsAvailable { get; }

    /// <summary>
    /// A detailed description of this feature
    /// </summary>
    string Description { get; }



}
