/*
 * Trigger that runs a custom action to print quiz results. The guid constructor sets up a CUSTOM
 * action fired by OnClick, whose custom data holds the quiz guid and the "PrintQuizResultsSL"
 * name; the model constructor wraps existing data. The prompt-for-user-name option is kept in that
 * same custom data, and the trigger adds its own print hyperlink type.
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
	public class PrintQuizResultsTrigger :
		 Trigger<PrintQuizResultsTriggerModel>,
		 IPrintQuizResultsTrigger
	{
		/// <summary>
		/// Stored in the custom action data's BoolData rather than in a separate model field.
		/// </summary>
		public bool PromptForUserName
		{
			get => (bool)Data.CustomActionData.BoolData;
			set => Data.CustomActionData.BoolData = value;
		}

		/// <summary>
		/// The trigger gets an empty name and the CUSTOM type, unlike the named EVENT triggers for
		/// other quiz actions.
		/// </summary>
		public PrintQuizResultsTrigger(Guid quizGuid)
			: base(string.Empty, TriggerType.CUSTOM)
		{
			Data.Action = Action.CUSTOM;
			Data.OnStringEvent = "OnClick";
			Data.CustomActionData = new CustomActionData(quizGuid, "PrintQuizResultsSL");
		}
		
		public PrintQuizResultsTrigger(PrintQuizResultsTriggerModel model)
			: base(model)
		{ }

		protected override void AddCustomHyperlink(TriggerHyperLinkCollection hyperlinks, Rectangle rect, string text)
		{
			// Adds a print-specific hyperlink bound to the "Guid" member, in place of the base
			// class's default.
			AddHyperlink(hyperlinks, new TriggerQuizPrintHyperlink(this, "Guid", rect, text));
		}

		#region Legacy

		#region Legacy deserialization

		private PrintQuizResultsTrigger(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		#endregion // Legacy deserialization

		#endregion // Legacy
	}
}
