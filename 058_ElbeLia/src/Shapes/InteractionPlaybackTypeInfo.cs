/*
 * Adds a GetDescription extension that turns each of the three handled InteractionPlaybackType
 * values into a localized resource string for display.
 */
using System;
using Zaldaren.Enums;
using CaptureStrings = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Shapes;

internal static class InteractionPlaybackTypeInfo
{
    public static string GetDescription(this InteractionPlaybackType interactionPlaybackType)
    {
        switch (interactionPlaybackType)
        {
            case InteractionPlaybackType.Interactive:
                return CaptureStrings.InteractionPlaybackTypeInteractive;
            case InteractionPlaybackType.Linear:
                return CaptureStrings.InteractionPlaybackTypeLinear;
            case InteractionPlaybackType.Presentation:
                return CaptureStrings.InteractionPlaybackTypePresentation;
            default:
                // A new enum member must be added here, or describing it throws instead of
                // returning text.
                throw new ArgumentOutOfRangeException("interactionPlaybackType");
        }
    }
}
