/*
 * Trigger that submits a quiz. It sets up a SUBMIT_QUIZ action fired on OnStart rather than
 * OnClick, and fills in custom data with the slide guid and "SubmitQuizSL" only when none is
 * present. The model constructor wraps existing data, the private one serves legacy
 * deserialization, and the trigger adds its own submit hyperlink type.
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
	public sealed class SubmitQuizTrigger :
		Trigger<SubmitQuizTriggerModel>,
		ISubmitQuizTrigger
	{
		public SubmitQuizTrigger(Guid slideGuid) :
			base("Submit", TriggerType.EVENT)
		{
			Data.Action = Action.SUBMIT_QUIZ;
			Data.OnStringEvent = "OnStart";

			// If the data already holds custom action data at this point, it is kept and the
			// slideGuid argument is ignored.
			if (Data.CustomActionData.IsEmpty)
			{
				Data.CustomActionData = new CustomActionData(slideGuid, "SubmitQuizSL");
			}
		}
		
		public SubmitQuizTrigger(SubmitQuizTriggerModel model)
			: base(model)
		{ }
		
		protected override void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
		{
			// Adds a submit-specific hyperlink bound to the "Guid" member, in place of the base
			// class's default.
			AddHyperlink(hyperlinks, new TriggerQuizSubmitHyperlink(this, "Guid", rect, text));
		}

		#region Legacy

		#region Legacy deserialization

		private SubmitQuizTrigger(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		#endregion // Legacy deserialization

		#endregion // Legacy
	}
}
