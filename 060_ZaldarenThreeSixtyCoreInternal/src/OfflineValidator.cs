/*
 * Decides whether time-limited use may continue offline by comparing UTC times from an injected
 * clock against a stored latest time. Validate checks a start time, while IsOfflineAllowedAsync
 * checks expiry and whether the stored time is too far ahead of the clock.
 */
using System;
using System.Threading.Tasks;
using Zaldaren.Doubles;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class OfflineValidator : IOfflineValidator
{
    private static readonly TimeSpan Buffer = TimeSpan.FromHours(2);

    private readonly IDateTimeOffset dateTimeOffset;
    private readonly ITimeReference timeReference;

    public Boolean LastRunExists => this.timeReference.LastRunExists;

    public OfflineValidator(IDateTimeOffset dateTimeOffset, ITimeReference timeReference)
    {
        this.dateTimeOffset = dateTimeOffset;
        this.timeReference = timeReference;
    }

    public Boolean Validate(DateTimeOffset validFrom)
    {
        // Non-UTC offsets from either the caller or the clock throw instead of being converted.
        if (validFrom.Offset != TimeSpan.Zero) { throw new InvalidOperationException(); }
        if (this.dateTimeOffset.UtcNow.Offset != TimeSpan.Zero) { throw new InvalidOperationException(); }

        // Strict comparison: a validFrom equal to now returns false.
        return this.dateTimeOffset.UtcNow > validFrom;
    }

    public async Task<Boolean> IsOfflineAllowedAsync(DateTimeOffset validUntil)
    {
        if (validUntil.Offset != TimeSpan.Zero) { throw new InvalidOperationException(); }
        if (this.dateTimeOffset.UtcNow.Offset != TimeSpan.Zero) { throw new InvalidOperationException(); }

        // An expiry already in the past refuses at once, before the time reference is read.
        if (validUntil < this.dateTimeOffset.UtcNow) { return false; }

        DateTimeOffset latest = await this.timeReference.GetLatestAsync().ConfigureAwait(false);
        if (latest.Offset != TimeSpan.Zero) { throw new InvalidOperationException(); }

        // Refuses when the stored time is more than two hours ahead of now; stored 12:00 with now
        // 09:30 gives 2h30 and returns false, while now 10:30 gives 1h30 and continues. Exactly
        // two hours is allowed.
        if (latest.Subtract(this.dateTimeOffset.UtcNow) > Buffer) { return false; }

        // The time reference is updated only on the allowed path.
        await this.timeReference.SetLatestAsync().ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// Updates the time reference without any of the checks above.
    /// </summary>
    public async Task ResetAsync() => await this.timeReference.SetLatestAsync().ConfigureAwait(false);
}
