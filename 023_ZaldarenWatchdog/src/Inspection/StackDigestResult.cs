namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// The rendered stack digest of one inspection, with the counts the report data carries.
/// </summary>
/// <param name="Text">The digest text, one block per distinct stack.</param>
/// <param name="ThreadsTotal">Threads in the inspection.</param>
/// <param name="DistinctStacks">Distinct stacks among them.</param>
/// <param name="ThreadsRendered">Threads covered by the rendered blocks.</param>
/// <param name="WasTruncated">True when threads, frames or text were cut to fit the bounds.</param>
internal sealed record StackDigestResult(
    string Text,
    int ThreadsTotal,
    int DistinctStacks,
    int ThreadsRendered,
    bool WasTruncated);
