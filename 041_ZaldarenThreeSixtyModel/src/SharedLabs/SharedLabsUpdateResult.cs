namespace Zaldaren.ThreeSixty.Model.SharedLabs;

/// <summary>
///     The result kinds the shared-labs update produces.
/// </summary>
public enum SharedLabsUpdateResult
{
    /// <summary>The change was accepted.</summary>
    Updated = 0,

    /// <summary>No network, or an unexpected product failure. Retryable.</summary>
    Offline = 1,

    /// <summary>The product does not offer shared labs on this account.</summary>
    NotOffered = 2,

    /// <summary>The account may not change that setting (not signed in, blocked, etc.).</summary>
    NotAllowed = 3,

    /// <summary>Authenticated work ran inside a different account's local account state.</summary>
    AccountChanged = 4,
}
