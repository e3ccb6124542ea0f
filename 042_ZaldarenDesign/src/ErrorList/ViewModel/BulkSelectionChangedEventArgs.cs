using System;
using System.Collections.Generic;
using Zaldaren.Design.ErrorList.Issues;
namespace Zaldaren.Design.ErrorList.ViewModel;

public sealed class BulkSelectionChangedEventArgs : EventArgs
{
    public BulkSelectionChangedEventArgs(IReadOnlyCollection<BulkSelectionKey> changedKeys)
    {
        // Stored as given, not copied.
        ChangedKeys = changedKeys;
    }

    public IReadOnlyCollection<BulkSelectionKey> ChangedKeys { get; }
}

/// <summary>
/// Equality is by value over Shape and Code, so two issues on the same shape with the same code map
/// to one key.
/// </summary>
public readonly record struct BulkSelectionKey(IShape Shape, IssueCode Code)
{
    public static BulkSelectionKey For(IIssueViewModel issue) => new(issue.Shape, issue.Code);
}
