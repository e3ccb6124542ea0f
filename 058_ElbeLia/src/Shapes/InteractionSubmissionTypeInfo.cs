/*
 * Adds a GetDescription extension that maps each of the five handled InteractionSubmissionType
 * values to a localized label from the capture resources. Any other value, such as an undefined
 * integer cast to the enum, throws ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.Enums;
using Resx = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Shapes;

public static class InteractionSubmissionTypeInfo
{
    public static string GetDescription(this InteractionSubmissionType interactionSubmissionType)
    {
        switch (interactionSubmissionType)
        {
            case InteractionSubmissionType.Player:
                // Player submission is labelled with the by-player-button text.
                return Resx.InteractionSubmissionTypeByPlayerButton;
            case InteractionSubmissionType.OnClick:
                return Resx.InteractionSubmissionTypeOnClick;
            case InteractionSubmissionType.OnDoubleClick:
                return Resx.InteractionSubmissionTypeOnDoubleClick;
            case InteractionSubmissionType.OnRightClick:
                return Resx.InteractionSubmissionTypeOnRightClick;
            case InteractionSubmissionType.OnKeyPress:
                return Resx.InteractionSubmissionTypeOnKeyPress;
            default:
                // A new submission type must be added here, or describing it throws.
                throw new ArgumentOutOfRangeException("interactionSubmissionType");
        }
    }
}
