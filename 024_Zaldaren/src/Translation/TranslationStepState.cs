namespace Zaldaren.Translation;

/// <summary>
///     Represents the state of a translation step.
/// </summary>
public enum TranslationStepState
{
    /// <summary>
    /// Pending is zero, so a default-initialized state is Pending.
    /// </summary>
    Pending,
    Running,
    Complete
}
