/*
 * Immutable snapshot of one triage test case's progress, created only through four factory methods
 * that each fix the phase and fill the fields that phase uses. CaseStarting and SampleCompleted
 * leave CasePassed null and the tooltip and failure text empty. CaseCompleted carries the pass
 * result, the failure breakdown and per-sample records. CaseSkipped reuses the CaseCompleted phase
 * with IsSkipped set, so readers must check IsSkipped to tell a skip from a finished run.
 */
using System;
using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Dev.TriageTesting.ProgressTracking;

/// <summary>Describes a triage progress update for one manual test case (internal only).</summary>
internal readonly struct TriageTestProgress
{
    public TriageProgressPhase Phase { get; }

    public TriageSuiteProgress Suite { get; }

    public string CaseName { get; }

    public TriageSampleProgress Sample { get; }

    /// <summary>
    /// Null until a case completes, and still null for skipped cases.
    /// </summary>
    public bool? CasePassed { get; }

    public bool IsSkipped { get; }

    public string Detail { get; }

    public string DetailTooltip { get; }

    public string FailureDetails { get; }

    public IReadOnlyDictionary<TriageFailureCategory, int> FailureCategoryCounts { get; }

    private TriageTestProgress(
        TriageProgressPhase phase,
        TriageSuiteProgress suite,
        string caseName,
        TriageSampleProgress sample,
        bool? casePassed,
        bool caseSkipped,
        string detail,
        string detailTooltip,
        string failureDetails,
        IReadOnlyDictionary<TriageFailureCategory, int>? failureCategoryCounts = null,
        IReadOnlyList<TriageSampleRecord>? samples = null)
    {
        Phase = phase;
        Suite = suite;
        CaseName = caseName;
        Sample = sample;
        CasePassed = casePassed;
        IsSkipped = caseSkipped;
        Detail = detail;
        DetailTooltip = detailTooltip;
        FailureDetails = failureDetails;
        // Missing dictionaries and sample lists become empty ones. They are still null in a
        // default(TriageTestProgress), because the constructor never runs for that value.
        FailureCategoryCounts = failureCategoryCounts ?? new Dictionary<TriageFailureCategory, int>();
        Samples = samples ?? Array.Empty<TriageSampleRecord>();
    }

    /// <summary>Per-sample agent+judge metrics, populated on the final <see cref="TriageProgressPhase.CaseCompleted"/> update.</summary>
    public IReadOnlyList<TriageSampleRecord> Samples { get; }

    /// <summary>
    /// Sample is left at its default because no sample has run yet.
    /// </summary>
    public static TriageTestProgress CaseStarting(TriageSuiteProgress suite, string caseName, string detail)
    {
        return new TriageTestProgress(
            TriageProgressPhase.CaseStarting,
            suite,
            caseName,
            default,
            null,
            false,
            detail,
            string.Empty,
            string.Empty);
    }

    /// <summary>
    /// Reports one finished sample while the case is still running, so CasePassed stays null.
    /// </summary>
    public static TriageTestProgress SampleCompleted(
        TriageSuiteProgress suite,
        string caseName,
        TriageSampleProgress sample,
        string detail)
    {
        return new TriageTestProgress(
            TriageProgressPhase.SampleCompleted,
            suite,
            caseName,
            sample,
            null,
            false,
            detail,
            string.Empty,
            string.Empty);
    }

    /// <summary>
    /// Only this factory sets FailureCategoryCounts and Samples. The other three leave them empty.
    /// </summary>
    public static TriageTestProgress CaseCompleted(
        TriageSuiteProgress suite,
        string caseName,
        TriageSampleProgress sample,
        bool casePassed,
        string detail,
        string detailTooltip,
        string failureDetails,
        IReadOnlyDictionary<TriageFailureCategory, int> failureCategoryCounts,
        IReadOnlyList<TriageSampleRecord> samples)
    {
        return new TriageTestProgress(
            TriageProgressPhase.CaseCompleted,
            suite,
            caseName,
            sample,
            casePassed,
            false,
            detail,
            detailTooltip,
            failureDetails,
            failureCategoryCounts,
            samples);
    }

    /// <summary>
    /// A skipped case reports the CaseCompleted phase with default sample data, a null pass result
    /// and empty failure details.
    /// </summary>
    public static TriageTestProgress CaseSkipped(
        TriageSuiteProgress suite,
        string caseName,
        string detail,
        string detailTooltip)
    {
        return new TriageTestProgress(
            TriageProgressPhase.CaseCompleted,
            suite,
            caseName,
            default,
            null,
            true,
            detail,
            detailTooltip,
            string.Empty);
    }
}
