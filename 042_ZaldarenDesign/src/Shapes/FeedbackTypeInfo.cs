/*
 * Maps each FeedbackType to its localized display label. None comes from the application
 * resources, and the per-question and per-answer labels come from the design resources. Unknown
 * values throw ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using AppResources = Zaldaren.Resources.Properties.Resources;
using DesignResources = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Shapes;

internal static class FeedbackTypeInfo
{
    public static string GetDescription(this FeedbackType feedbackType)
    {
        return feedbackType switch
        {
            FeedbackType.None => AppResources.None,
            FeedbackType.Decision => DesignResources.FeedbackTypeByQuestion,
            FeedbackType.Answer => DesignResources.FeedbackTypeByAnswer,
            _ => throw new ArgumentOutOfRangeException(nameof(feedbackType))
        };
    }
}
