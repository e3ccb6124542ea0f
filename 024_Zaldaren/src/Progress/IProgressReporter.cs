using System;
using Zaldaren.Utility;

namespace Zaldaren.Progress;

/// <summary>
/// Allows clients to measure progress. Use this for data binding <see cref="PercentChanged"/>.
/// </summary>
public interface IProgressReporter
{
    /// <summary>
    /// Notifies clients the description of the current operation has been updated
    /// </summary>
    event EventHandler<TypedEventArgs<string>> DescriptionChanged;

    /// <summary>
    /// Notifies clients the percent of progress has been updated
    /// </summary>
    event EventHandler<TypedEventArgs<float>> PercentChanged;

    /// <summary>
    /// The progress percentage. Takes into account all progress sections. 100% is complete, less denotes partially complete.
    /// </summary>
    float ProgressPercent { get; }
}
