using System.Collections.Generic;

namespace Zaldaren.Progress;

/// <summary>
/// Represents a strategy to aggregate the overall progress percentage of a given collection of <see cref="IProgressSection"/>.
/// </summary>
internal interface IPercentageAggregator
{
    /// <summary>
    /// Calculates the progress percentage.
    /// </summary>
    /// <param name="progressSections">The collection of progress sections used to calculate the overall percentage.</param>
    /// <typeparam name="T">An enum that is used as a key to a given collection of <see cref="IProgressSection"/>.</typeparam>
    /// <returns>The overall progress percentage.</returns>
    float CalculatePercent<T>(IReadOnlyDictionary<T, IProgressSection> progressSections);
}
