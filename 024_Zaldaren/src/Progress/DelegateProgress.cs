using System;

namespace Zaldaren.Progress;

/// <summary>
/// Reports progress by calling its delegate at once, on the reporting thread (unlike
/// <see cref="Progress{T}" />, which posts to the captured synchronization context).
/// </summary>
public sealed class DelegateProgress<T> : IProgress<T>
{
    private readonly Action<T> report;

    public DelegateProgress(Action<T> report)
    {
        this.report = report;
    }

    public void Report(T value)
    {
        report(value);
    }
}
