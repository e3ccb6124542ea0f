using System.Collections.Generic;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.BillingDecision;

/// <summary>
/// The billing decisions fetched for a publish.
///
/// <para>
/// <see cref="WasFetched"/> tells the two empty cases apart:
/// </para>
/// <list type="bullet">
/// <item>
/// <description>
/// <c>WasFetched = true, Decisions.Count = 0</c> → confirmed nothing to show.
/// </description>
/// </item>
/// <item>
/// <description>
/// <c>WasFetched = false</c> (and therefore Decisions empty) → UNKNOWN; the
/// decisions could not be fetched.
/// </description>
/// </item>
/// </list>
/// </summary>
[MessagePackObject(true)]
public record PublishBillingDecisionResult
{
    /// <summary>
    /// Has no initializer, so a result built without setting Decisions holds null. Unknown sets an
    /// empty array and builds a new instance on each access.
    /// </summary>
    public IReadOnlyList<PublishBillingDecision> Decisions { get; init; }

    /// <summary>
    /// Defaults to false, so a result missing this key reads as unknown.
    /// </summary>
    public bool WasFetched { get; init; }

    /// <summary>
    /// The UNKNOWN case: no decisions, and WasFetched false.
    /// </summary>
    public static PublishBillingDecisionResult Unknown => new()
    {
        WasFetched = false,
        Decisions = System.Array.Empty<PublishBillingDecision>()
    };
}
