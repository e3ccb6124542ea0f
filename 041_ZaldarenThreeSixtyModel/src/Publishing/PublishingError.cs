/*
 * Turns the problem details from a publishing call into a typed error. FromProblemDetails picks a
 * subclass by exact error code, and each subclass reads its extra fields from the raw parameter
 * JSON through the shared Deserialize helper. Codes not in the table fall through to an unknown
 * error after a logged warning. The base class copies Type, Status and ErrorCode straight from the
 * details. IsTransient stays false unless a subclass overrides it, and three do: verification
 * unavailable, endpoint unreachable and request timed out.
 */
using System.Diagnostics.CodeAnalysis;
using MessagePack;
using Newtonsoft.Json;
using Serilog;

namespace Zaldaren.ThreeSixty.Model.Publishing;

public abstract class PublishingError
{
    public string Type { get; }
    public int Status { get; }
    public string ErrorCode { get; }

    public virtual bool IsTransient => false;

    /// <summary>
    /// Copies the three common fields exactly as received; nothing here checks them or fills in
    /// defaults.
    /// </summary>
    protected PublishingError(PublishingProblemDetails details)
    {
        Type = details.Type;
        Status = details.Status;
        ErrorCode = details.ErrorCode;
    }

    /// <summary>
    /// Fallback for codes the switch does not list. An unrecognized code still yields an error
    /// object rather than null, and the warning keeps the raw code visible in logs.
    /// </summary>
    private static UnknownPublishingError LogAndCreateUnknown(PublishingProblemDetails details)
    {
        Log.Warning("Unrecognized publish tracking error code: {ErrorCode}", details.ErrorCode);
        return new UnknownPublishingError(details);
    }

    /// <summary>
    /// Returns null for null, empty or whitespace input and for JSON that Json.NET rejects.
    /// Subclass constructors therefore never throw on bad parameters; their properties just keep
    /// defaults.
    /// </summary>
    protected static T? Deserialize<T>(string? json) where T : class
    {
        if (string.IsNullOrWhiteSpace(json)) return default;
        try { return JsonConvert.DeserializeObject<T>(json); }
        catch (JsonException) { return default; }
    }

    /// <summary>
    /// Returns null only when details itself is null. Matching is exact and case-sensitive, so
    /// "publishing_request_timed_out" lands in the unknown arm. A null ErrorCode also falls to the
    /// default arm.
    /// </summary>
    public static PublishingError? FromProblemDetails(PublishingProblemDetails details) =>
        details is null ? null : details.ErrorCode switch
        {
            "PUBLISHING_CREDIT_UNGROUPED_USER"             => new UngroupedUserError(details),
            "PUBLISHING_CREDIT_GROUP_UNALLOCATED"          => new GroupUnallocatedError(details),
            "PUBLISHING_CREDIT_GROUP_LIMIT_EXCEEDED"       => new GroupLimitExceededError(details),
            "PUBLISHING_CREDIT_SUBSCRIPTION_LIMIT_EXCEEDED"=> new SubscriptionLimitExceededError(details),
            "PUBLISHING_CREDIT_INSUFFICIENT_FOR_REQUEST"   => new InsufficientForRequestError(details),
            "PUBLISHING_CREDIT_VERIFICATION_UNAVAILABLE"   => new VerificationUnavailableError(details),
            "LOCALIZATION_SUBSCRIPTION_UNAVAILABLE"        => new LocalizationSubscriptionUnavailableError(details),
            "UNIVERSAL_CREDITS_BACKFILL_SOURCE_CONTENT_REQUIRED" => new UniversalCreditsBackfillSourceContentRequiredError(details),
            "PUBLISHING_ENDPOINT_UNREACHABLE"              => new EndpointUnreachableError(details),
            "PUBLISHING_REQUEST_TIMED_OUT"                 => new RequestTimedOutError(details),
            _                                              => LogAndCreateUnknown(details)
        };
}

public sealed class UngroupedUserError : PublishingError
{
    internal UngroupedUserError(PublishingProblemDetails details) : base(details) { }
}

public sealed class GroupUnallocatedError : PublishingError
{
    public string? GroupId { get; }

    internal GroupUnallocatedError(PublishingProblemDetails details) : base(details)
    {
        // Missing or unreadable parameters leave GroupId null.
        var p = Deserialize<Params>(details.ParamsJson);
        GroupId = p?.GroupId;
    }

    private sealed class Params { public string? GroupId { get; set; } }
}

public sealed class GroupLimitExceededError : PublishingError
{
    public string? GroupId { get; }
    public int GroupCreditLimit { get; }
    public int GroupUsed { get; }
    public int IncomingBillableCount { get; }
    public int RemainingCredits { get; }

    internal GroupLimitExceededError(PublishingProblemDetails details) : base(details)
    {
        var p = Deserialize<Params>(details.ParamsJson);
        // Without parameters, GroupId stays null and every count stays 0. The values are copied as
        // sent: RemainingCredits is not recomputed from limit minus used, so the numbers need not
        // agree.
        if (p is null) return;
        GroupId = p.GroupId;
        GroupCreditLimit = p.GroupCreditLimit;
        GroupUsed = p.GroupUsed;
        IncomingBillableCount = p.IncomingBillableCount;
        RemainingCredits = p.RemainingCredits;
    }

    private sealed class Params
    {
        public string? GroupId { get; set; }
        public int GroupCreditLimit { get; set; }
        public int GroupUsed { get; set; }
        public int IncomingBillableCount { get; set; }
        public int RemainingCredits { get; set; }
    }
}

public sealed class SubscriptionLimitExceededError : PublishingError
{
    public int SubscriptionCreditLimit { get; }
    public int SubscriptionUsed { get; }
    public int IncomingBillableCount { get; }
    public int RemainingCredits { get; }

    internal SubscriptionLimitExceededError(PublishingProblemDetails details) : base(details)
    {
        var p = Deserialize<Params>(details.ParamsJson);
        // As above, absent or unparsable parameters leave all four counts at 0.
        if (p is null) return;
        SubscriptionCreditLimit = p.SubscriptionCreditLimit;
        SubscriptionUsed = p.SubscriptionUsed;
        IncomingBillableCount = p.IncomingBillableCount;
        RemainingCredits = p.RemainingCredits;
    }

    private sealed class Params
    {
        public int SubscriptionCreditLimit { get; set; }
        public int SubscriptionUsed { get; set; }
        public int IncomingBillableCount { get; set; }
        public int RemainingCredits { get; set; }
    }
}

public sealed class InsufficientForRequestError : PublishingError
{
    public string? Pool { get; }
    public int CreditLimit { get; }
    public int Used { get; }
    public int IncomingBillableCount { get; }
    public int RemainingCredits { get; }

    internal InsufficientForRequestError(PublishingProblemDetails details) : base(details)
    {
        var p = Deserialize<Params>(details.ParamsJson);
        // Pool stays null and the counts stay 0 when the parameters are missing or fail to parse.
        if (p is null) return;
        Pool = p.Pool;
        CreditLimit = p.CreditLimit;
        Used = p.Used;
        IncomingBillableCount = p.IncomingBillableCount;
        RemainingCredits = p.RemainingCredits;
    }

    private sealed class Params
    {
        public string? Pool { get; set; }
        public int CreditLimit { get; set; }
        public int Used { get; set; }
        public int IncomingBillableCount { get; set; }
        public int RemainingCredits { get; set; }
    }
}

public sealed class VerificationUnavailableError : PublishingError
{
    /// <summary>
    /// One of three errors that report IsTransient as true; every credit-limit error keeps the base
    /// value false.
    /// </summary>
    public override bool IsTransient => true;
    internal VerificationUnavailableError(PublishingProblemDetails details) : base(details) { }
}

public sealed class LocalizationSubscriptionUnavailableError : PublishingError
{
    public string? LocalizationStatus { get; }

    internal LocalizationSubscriptionUnavailableError(PublishingProblemDetails details) : base(details)
    {
        var p = Deserialize<Params>(details.ParamsJson);
        // LocalizationStatus is null when the parameters are missing, unparsable or lack that
        // field.
        LocalizationStatus = p?.LocalizationStatus;
    }

    private sealed class Params { public string? LocalizationStatus { get; set; } }
}

public sealed class UniversalCreditsBackfillSourceContentRequiredError : PublishingError
{
    internal UniversalCreditsBackfillSourceContentRequiredError(PublishingProblemDetails details) : base(details) { }
}

public sealed class EndpointUnreachableError : PublishingError
{
    public override bool IsTransient => true;
    internal EndpointUnreachableError(PublishingProblemDetails details) : base(details) { }
}

public sealed class RequestTimedOutError : PublishingError
{
    public override bool IsTransient => true;
    internal RequestTimedOutError(PublishingProblemDetails details) : base(details) { }
}

/// <summary>
/// Created by the default arm of FromProblemDetails and carries only the base fields; the original
/// code string stays in ErrorCode.
/// </summary>
public sealed class UnknownPublishingError : PublishingError
{
    internal UnknownPublishingError(PublishingProblemDetails details) : base(details) { }
}
