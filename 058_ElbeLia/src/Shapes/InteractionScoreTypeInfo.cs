using System;
using Zaldaren.Enums;
using Properties = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Shapes;

public static class InteractionScoreTypeInfo
{
    /// <summary>
    /// None uses the shared resource string; the other cases reuse the feedback-type strings.
    /// Unlisted values throw ArgumentOutOfRangeException.
    /// </summary>
    public static string GetDescription(this InteractionScoreType interactionScoreType)
    {
        switch (interactionScoreType)
        {
            case InteractionScoreType.None:
                return Zaldaren.Resources.Properties.Resources.None;
            case InteractionScoreType.ByQuestion:
                return Properties.InteractionFeedbackTypeByQuestion;
            case InteractionScoreType.ByChoice:
                return Properties.InteractionFeedbackTypeByChoice;
            default:
                throw new ArgumentOutOfRangeException("interactionScoreType");
        }
    }
}
