/*
 * Maps the Any and All numeric evaluation types to localized text through an extension method; any
 * other value throws ArgumentOutOfRangeException.
 */
using System;
using Zaldaren.Enums;

namespace ElbeLia.Shapes.Interactions;

internal static class InteractionNumericEvalTypeInfo
{
    public static string GetDescription(this InteractionNumericEvalType interactionNumericEvalType)
    {
        return interactionNumericEvalType switch
        {
            InteractionNumericEvalType.Any => Properties.CaptureResources.Resources.Any,
            InteractionNumericEvalType.All => Properties.CaptureResources.Resources.All,
            _ => throw new ArgumentOutOfRangeException("interactionNumericEvalType")
        };
    }
}
