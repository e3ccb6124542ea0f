namespace ElbeLia.Commands;

/// <summary>
/// Whether publishing a package would spend Nova credits for automated translations or
/// AI avatars, and whether it may.
/// </summary>
public enum UpdateTranslationsNovaCreditState
{
    /// <summary>
    /// No Nova credits are spent: no warning and no confirmation.
    /// </summary>
    None,

    /// <summary>
    /// Automated translations and avatar generation are unavailable: the upload is blocked.
    /// </summary>
    Blocked,

    /// <summary>
    /// The translation would spend Nova credits: requires acknowledgement before publish.
    /// </summary>
    SpendsNovaCredits
}
