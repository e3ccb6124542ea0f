/*
 * Extension method that turns an InteractionBranchType into display text. ByInteraction and
 * ByChoice reuse the feedback-type "by question" and "by choice" resources. Any value other than
 * the three handled ones throws ArgumentOutOfRangeException.
 */
namespace ElbeLia.Shapes;

using Zaldaren.Enums;
using CommonResources = Zaldaren.Resources.Properties.Resources;
using Resources = Properties.CaptureResources.Resources;
using System;

internal static class InteractionBranchTypeInfo {
	public static string GetDescription(this InteractionBranchType interactionBranchType) {
		return interactionBranchType switch {
			InteractionBranchType.None => CommonResources.None,
			InteractionBranchType.ByInteraction => Resources.InteractionFeedbackTypeByQuestion,
			InteractionBranchType.ByChoice => Resources.InteractionFeedbackTypeByChoice,
			_ => throw new ArgumentOutOfRangeException(nameof(interactionBranchType))
		};
	}
}
