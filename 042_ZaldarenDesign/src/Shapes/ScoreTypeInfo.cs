/*
 * Maps a ScoreType to its localized display text: Decision shows the by-question feedback label,
 * Answer the by-answer label, and any unlisted value throws ArgumentOutOfRangeException.
 */
using Zaldaren.Resources.Properties;
using System;


namespace Zaldaren.Design.Shapes;

internal static class ScoreTypeInfo
{
    public static string GetDescription(this ScoreType scoreType)
    {
        return scoreType switch
        {
            ScoreType.None => Zaldaren.Resources.Properties.Resources.None,
            ScoreType.Decision => Properties.Resources.FeedbackTypeByQuestion,
            ScoreType.Answer => Properties.Resources.FeedbackTypeByAnswer,
            _ => throw new ArgumentOutOfRangeException(nameof(scoreType))
        };
    }
}
