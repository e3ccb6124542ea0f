/*
 * Trigger that resets a quiz when clicked. The slide-guid constructor sets up a RESET_QUIZ action
 * on the OnClick event, with custom data pairing the guid with the "ResetQuizSL" name; the model
 * constructor wraps existing data, and the private one serves legacy deserialization. It also adds
 * its own reset hyperlink type.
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
	public sealed class ResetQuizTrigger :
		Trigger<ResetQuizTriggerModel>,
		IResetQuizTrigger
	{
		public ResetQuizTrigger(Guid slideGuid)
			: base("ResetQuiz", TriggerType.EVENT)
		{
			Data.Action = Action.RESET_QUIZ;
			Data.OnStringEvent = "OnClick";
			// The slide guid is kept in the custom action data, which the hyperlink below reaches
			// through its "Guid" member.
			Data.CustomActionData = new CustomActionData(slideGuid, "ResetQuizSL");
        }
		
		public ResetQuizTrigger(ResetQuizTriggerModel model)
			: base(model)
		{ }
		
		protected override void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
		{
			// Adds a reset-specific hyperlink bound to the "Guid" member, in place of the base
			// class's default.
			AddHyperlink(hyperlinks, new TriggerQuizResetHyperlink(this, "Guid", rect, text));
		}

		#region Legacy

		#region Legacy deserialization

		private ResetQuizTrigger(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		#endregion // Legacy deserialization

		#endregion // Legacy
	}
}
