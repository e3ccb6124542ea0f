/*
 * Holds the path lists from a target-value comparison. TotalDiscrepancies counts all four lists,
 * while TotalFailures counts only unexpected and failed changes.
 */
using System.Collections.Generic;

namespace ElbeLia.Review;

public record ValidationDifferenceDetails
{
    public List<string> UnexpectedChanges { get; init; } = [];
    public List<string> AlreadyMatching { get; init; } = [];
    public List<string> FailedChanges { get; init; } = [];
    public List<string> RemovedItems { get; init; } = [];

    public int TotalDiscrepancies => this.UnexpectedChanges.Count + this.AlreadyMatching.Count + this.FailedChanges.Count + this.RemovedItems.Count;
    public int TotalFailures => this.UnexpectedChanges.Count + this.FailedChanges.Count;
}
