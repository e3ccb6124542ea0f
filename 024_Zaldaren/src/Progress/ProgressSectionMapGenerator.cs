using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Progress;

/// <summary>
/// Collects the sections of a progress bar in run order with relative weights and makes the
/// section map a ProgressManager runs on: each section's proportion is its weight over the sum of
/// all weights, and each counts from 0 to 100 until its owner sets another maximum.
/// </summary>
public sealed class ProgressSectionMapGenerator<T>
{
    /// <summary>
    /// The weight of a section added without one.
    /// </summary>
    public const int DefaultWeight = 10;

    private readonly List<KeyValuePair<T, int>> sections = new();

    public void AddProgressSection(T sectionId, int weight = DefaultWeight)
    {
        sections.Add(new KeyValuePair<T, int>(sectionId, weight));
    }

    public IReadOnlyDictionary<T, IProgressSection> CreateProgressSectionMap()
    {
        float total = sections.Sum(section => section.Value);
        var map = new Dictionary<T, IProgressSection>();
        foreach (var section in sections)
            map[section.Key] = new ProgressSection(total > 0 ? section.Value / total : 0f, 100, 0);

        return map;
    }
}
