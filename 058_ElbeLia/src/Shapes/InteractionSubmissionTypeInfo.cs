using System;
using Zaldaren.Enums;
using Properties = ElbeLia.Properties.CaptureResources.Resources;

namespace ElbeLia.Shapes;

public static class InteractionSubmissionTypeInfo
{
    /// <summary>
    /// Gives the label for what triggers answer submission. A new submission type must be added
    /// here, or asking for its description throws ArgumentOutOfRangeException.
    /// </summary>
    public static string GetDescription(this InteractionSubmissionType interactionSubmissionType)
    {
        switch (interactionSubmissionType)
        {
            case InteractionSubmissionType.ByPlayerButton:
                return Properties.InteractionSubmissionTypeByPlayerButton;
            case InteractionSubmissionType.OnClick:
                return Properties.InteractionSubmissionTypeOnClick;
            case InteractionSubmissionType.OnDoubleClick:
                return Properties.InteractionSubmissionTypeOnDoubleClick;
            case InteractionSubmissionType.OnRightClick:
                return Properties.InteractionSubmissionTypeOnRightClick;
            case InteractionSubmissionType.OnKeyPress:
                return Properties.InteractionSubmissionTypeOnKeyPress;
            default:
                throw new ArgumentOutOfRangeException("interactionSubmissionType");
        }
    }
}
