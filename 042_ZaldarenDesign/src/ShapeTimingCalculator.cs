using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Player;
using Zaldaren.Translation;

namespace Zaldaren.Design;

/// <summary>
/// When a shape shows and hides on the published timeline: its start and end and the lengths of
/// its entrance and exit animations, with a variant for each published language (a language's
/// audio or text can make the shape start or end at another time).
/// </summary>
public sealed class ShapeTimingCalculator
{
    private ShapeTimingCalculator(TimeSpan startTime, TimeSpan endTime, TimeSpan entranceDuration, TimeSpan exitDuration)
    {
        StartTime = startTime;
        EndTime = endTime;
        EntranceDuration = entranceDuration;
        ExitDuration = exitDuration;
    }

    public TimeSpan StartTime { get; }

    public TimeSpan EndTime { get; }

    public TimeSpan EntranceDuration { get; }

    public TimeSpan ExitDuration { get; }

    /// <summary>
    /// The timing in each published language; null when only one language is published.
    /// </summary>
    public IReadOnlyDictionary<ILanguage, ShapeTimingCalculator> Variants { get; private set; }

    public ShapeTimingCalculator GetTimingForLanguage(ILanguage language)
    {
        return language != null && Variants != null && Variants.TryGetValue(language, out var variant) ? variant : this;
    }

    public static ShapeTimingCalculator Create(IPlayerService service, Shape shape)
    {
        var entrance = shape.Animations?.EntranceDuration ?? TimeSpan.Zero;
        var exit = TimeSpan.FromMilliseconds(shape.ExitDuration);

        var result = new ShapeTimingCalculator(
            TimeSpan.FromMilliseconds(shape.GetActualStartTime()),
            TimeSpan.FromMilliseconds(shape.GetActualEndTime()),
            entrance,
            exit);

        var languages = service?.PublishSettings?.Languages;
        if (languages != null && languages.Count > 1)
        {
            result.Variants = languages.ToDictionary(
                language => language,
                language => new ShapeTimingCalculator(
                    TimeSpan.FromMilliseconds(shape.GetActualStartTimeForLanguage(language)),
                    TimeSpan.FromMilliseconds(shape.GetActualEndTimeForLanguage(language)),
                    entrance,
                    exit));
        }

        return result;
    }
}
