using System;

namespace Zaldaren.Translation;

/// <summary>
///     Represents the status of a translation.
/// </summary>
[Flags]
public enum TranslationStatus
{
    None = 0,
    Applied = 1,
    FailedToRegenAudio = 2,
    Failed = 4,
    /// <summary>
    /// Set on a reviewer's edit imported as is: the target was not checked against the source.
    /// </summary>
    SourceAlignmentValidationSkipped = 8,
    /// <summary>
    /// This combined value is 3. Testing equality with Applied misses it, so use HasFlag(Applied)
    /// to include it.
    /// </summary>
    AppliedButFailedToRegenAudio = Applied | FailedToRegenAudio
}
