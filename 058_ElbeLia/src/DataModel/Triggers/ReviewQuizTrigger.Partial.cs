/*
 * Trigger that opens a quiz for review when clicked. Unlike the other quiz triggers it takes its
 * name from the caller, then sets up a REVIEW_QUIZ action on OnClick, with custom data pairing the
 * slide guid with "ReviewQuizSL". The model constructor wraps existing data, and the trigger adds
 * its own review hyperlink type.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.Triggers;
using Zaldaren.Design.DataModel.Triggers;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Globalization;
using ElbeLia.Triggers;

namespace ElbeLia.DataModel.Triggers
{
	[Serializable]
	public sealed class ReviewQuizTrigger :
		Trigger<ReviewQuizTriggerModel>,
		IReviewQuizTrigger
	{
		public ReviewQuizTrigger(string name, Guid slideGuid)
			: base(name, TriggerType.EVENT)
		{
			Data.Action = Action.REVIEW_QUIZ;
			Data.OnStringEvent = "OnClick";
			// The slide guid is kept in the custom action data, which the hyperlink below reaches
			// through its "Guid" member.
			Data.CustomActionData = new CustomActionData(slideGuid, "ReviewQuizSL");
		}
		
		public ReviewQuizTrigger(ReviewQuizTriggerModel model)
			: base(model)
		{ }
		
		protected override void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
		{
			// Adds a review-specific hyperlink bound to the "Guid" member, in place of the base
			// class's default.
			AddHyperlink(hyperlinks, new TriggerQuizReviewHyperlink(this, "Guid", rect, text));
		}

		#region Legacy

		#region Legacy deserialization

		private ReviewQuizTrigger(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		#endregion // Legacy deserialization

		#endregion // Legacy
	}
}
