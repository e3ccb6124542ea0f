/*
 * Adds a GetDescription extension that maps each InteractionScoreType value to display text. Any
 * value outside the three handled cases throws ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.Enums;
using CaptureStrings = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Shapes;

public static class InteractionScoreTypeInfo
{
    public static string GetDescription(this InteractionScoreType interactionScoreType)
    {
        switch (interactionScoreType)
        {
            case InteractionScoreType.None:
                // None reuses the shared library's generic resource text rather than a string from
                // the capture resources.
                return Zaldaren.Resources.Properties.Resources.None;
            case InteractionScoreType.ByInteraction:
                return CaptureStrings.InteractionFeedbackTypeByQuestion;
            case InteractionScoreType.ByChoice:
                return CaptureStrings.InteractionFeedbackTypeByChoice;
            default:
                throw new ArgumentOutOfRangeException("interactionScoreType");
        }
    }
}
