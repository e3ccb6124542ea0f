namespace Zaldaren.Progress;

/// <summary>
/// A convenient way to pass an IProgressProvider and an IProgressReporter as a single object.
/// </summary>
/// <typeparam name="T">An enum that is used as a key to a given collection of <see cref="IProgressSection"/>.</typeparam>
public interface IProgressManager<in T>
{
    /// <summary>
    /// Allows for progress tracking capabilities such as subscribing to changes in progress percentage or description.
    /// Typically to display the progress in a UI or log window.
    /// </summary>
    IProgressReporter ProgressReporter { get; }

    /// <summary>
    /// Allows for controlling the progress, such as stepping progress by section or updating the current and maximum steps manually.
    /// </summary>
    IProgressProvider<T> ProgressProvider { get; }
}
