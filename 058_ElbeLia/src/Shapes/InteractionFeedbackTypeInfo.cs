/*
 * Extension method that turns an InteractionFeedbackType into localized display text. None comes
 * from the common resources, and ByInteraction and ByChoice from the capture resources. Any value
 * outside these three throws ArgumentOutOfRangeException.
 */
namespace ElbeLia.Shapes;

using Zaldaren.Enums;
using CommonResources = Zaldaren.Resources.Properties.Resources;
using Resources = Properties.CaptureResources.Resources;
using System;

public static class InteractionFeedbackTypeInfo {

	public static string GetDescription(this InteractionFeedbackType interactionFeedbackType) {
		return interactionFeedbackType switch {
			InteractionFeedbackType.None => CommonResources.None,
			InteractionFeedbackType.ByInteraction => Resources.InteractionFeedbackTypeByQuestion,
			InteractionFeedbackType.ByChoice => Resources.InteractionFeedbackTypeByChoice,
			_ => throw new ArgumentOutOfRangeException(nameof(interactionFeedbackType))
		};
	}
}
