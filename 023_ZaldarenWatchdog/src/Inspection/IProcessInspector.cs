namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// One way of reading the stacks of the watched process: a live attach or a dump file.
/// </summary>
internal interface IProcessInspector
{
    /// <summary>The mechanism's name, for example <c>clrmd-live</c> or <c>clrmd-dump</c>.</summary>
    string Mechanism { get; }

    /// <summary>True when this mechanism applies to the target.</summary>
    bool CanInspect(InspectionTarget target);

    /// <summary>Reads the target; failures come back as a failed result.</summary>
    Task<InspectionResult> InspectAsync(InspectionTarget target, CancellationToken cancellationToken);
}
