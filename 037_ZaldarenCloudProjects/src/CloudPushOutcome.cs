using Zaldaren.ThreeSixty.Api;

namespace Zaldaren.CloudProjects;

/// <summary>
/// One push attempt's result; only the factories below set fields, so each status carries just the
/// flags that apply to it.
/// </summary>
internal sealed record CloudPushOutcome(
    CloudPushStatus Status,
    // The push call's result; null where the outcome carries none.
    CloudProjectPusher.PushResult? Result = null,
    // True when the failure still looks transient.
    bool IsTransient = false,
    // True when the failure was reaching the server itself rather than anything the server said.
    bool IsConnectivityFailure = false, bool IsFirstSync = false
)
{
    public static CloudPushOutcome NothingPending() => new(CloudPushStatus.NothingPending);

    /// <summary>
    /// A successful push always carries its result; IsFirstSync is set only here.
    /// </summary>
    public static CloudPushOutcome Synced(CloudProjectPusher.PushResult result, bool isFirstSync) =>
        new(CloudPushStatus.Synced, result, IsFirstSync: isFirstSync);

    /// <summary>
    /// The two flags are passed through unchanged; neither is checked against the other.
    /// </summary>
    public static CloudPushOutcome Deferred(bool isTransient, bool isConnectivityFailure) =>
        new(
            CloudPushStatus.Deferred,
            IsTransient: isTransient,
            IsConnectivityFailure: isConnectivityFailure
        );

    // A deferral decided locally: always transient and never a connectivity failure.
    public static CloudPushOutcome DeferredLocally() => Deferred(true, false);

    /// <summary>
    /// A rejection keeps the server's result so callers can inspect why.
    /// </summary>
    public static CloudPushOutcome Rejected(CloudProjectPusher.PushResult result) =>
        new(CloudPushStatus.Rejected, result);

    public static CloudPushOutcome Queued() => new(CloudPushStatus.Queued);

    public static CloudPushOutcome AccountNotSignedIn() =>
        new(CloudPushStatus.AccountNotSignedIn);

    /// <summary>
    /// The result is optional because this status can be reached with or without a push call.
    /// </summary>
    public static CloudPushOutcome NeedsNewerVersion(
        CloudProjectPusher.PushResult? result = null
    ) => new(CloudPushStatus.NeedsNewerVersion, result);
}
